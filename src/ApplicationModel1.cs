/// <summary>
/// Values kept between scenes. showAd is 1 when a level has ended, and the menu then plays its
/// animation once.
/// </summary>
public class ApplicationModel1 {

	public static int showAd;
}
