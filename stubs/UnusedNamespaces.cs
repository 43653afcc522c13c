// Stand-in for namespaces that the scripts import and never use: the AWS SDK's Lambda and Cognito
// packages, SimpleJSON and Unity's Standard Assets cross-platform input. They are empty.
namespace Amazon { }
namespace Amazon.Lambda { }
namespace Amazon.Lambda.Model { }
namespace Amazon.CognitoIdentity { }
namespace SimpleJSON { }
namespace UnityStandardAssets.CrossPlatformInput { }
