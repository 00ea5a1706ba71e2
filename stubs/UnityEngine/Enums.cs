// Stand-in for Unity's small enums: UnityEngine.HideFlags, CameraClearFlags, TextureFormat, Space and
// SendMessageOptions.
namespace UnityEngine
{
    public enum HideFlags { None = 0, DontSave = 52 }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public enum TextureFormat { RGB24 = 3 }

    public enum Space { World = 0, Self = 1 }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
