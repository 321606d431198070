using UnityEngine;
#if UNITY_IOS
using UnityEngine.Apple.ReplayKit;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
#endif
public class GamecenterTest : MonoBehaviour {
}
