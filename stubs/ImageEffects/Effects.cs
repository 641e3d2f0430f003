// Stand-in for Unity's Standard Assets image effects, colour-correction effects and car: plain switchable behaviours
using UnityEngine;

public class CC_AnalogTV : MonoBehaviour { }
public class CC_Negative : MonoBehaviour { }
public class CC_Grayscale : MonoBehaviour { }
namespace UnityStandardAssets.ImageEffects { public class MotionBlur : MonoBehaviour { } }
namespace UnityStandardAssets.Vehicles.Car { public class CarController : MonoBehaviour { } public class CarAIControl : MonoBehaviour { } }
namespace UnityStandardAssets.Utility { public class AutoMoveAndRotate : MonoBehaviour { } }
