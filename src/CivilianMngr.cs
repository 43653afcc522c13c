/*
 * Holds a public list of target transforms, empty until something fills it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CivilianMngr : MonoBehaviour {

	public List<Transform> _targets = new List<Transform>();
}
