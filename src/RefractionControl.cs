/*
 * Renders a refraction texture just before this object's camera draws each frame. OnPreRender
 * creates the texture and helper cameras when needed, copies the main camera's clear and
 * projection settings onto them, and renders BgCamera's layers and then RefractionLayers into that
 * one texture. It then binds the texture to RefreationMaterial. OnDisable destroys the texture,
 * and the next render rebuilds it.
 */
using UnityEngine;

public class RefractionControl : MonoBehaviour
{
    /// <summary>
    /// When true, pixelLightCount is 0 only during the helper renders and is then restored to its
    /// saved value.
    /// </summary>
    public bool DiablePixelLight = false;

    private Camera mainCamera;

    private Camera _RefractionCamera;
    private RenderTexture _RefractionTexture;
    public Camera BgCamera;
    private Camera _BgRefractionCamera;
    public Material RefreationMaterial;

    //设置折射纹理尺寸
    public int TextureSize = 512;

    //剔除设置
    public LayerMask RefractionLayers = -1;

    void Start()
    {
        mainCamera = GetComponent<Camera>();
    }

    void CreateRefractionCamera()
    {
        // oldTextureSize starts at 0, so the first call builds the texture. Later calls rebuild
        // it, destroying the old one first, only when TextureSize has changed.
        if (_RefractionTexture == null || oldTextureSize != TextureSize)
        {
            if (_RefractionTexture)
                RefractionControl.DestroyImmediate(_RefractionTexture);

            // Square texture with TextureSize pixels per side, a 32-bit depth buffer and 4x MSAA;
            // DontSave keeps it out of saved scenes.
            _RefractionTexture = new RenderTexture(TextureSize, TextureSize, 32);
            _RefractionTexture.name = "_RefractionTexture";
            _RefractionTexture.isPowerOfTwo = true;
            _RefractionTexture.hideFlags = HideFlags.DontSave;
            _RefractionTexture.antiAliasing = 4;
            _RefractionTexture.anisoLevel = 0;
            this.oldTextureSize = this.TextureSize;
        }

        //New一个相机用来获取折射贴图
        if (_RefractionCamera == null)
        {
            // Created once; the pose set here is overwritten every frame in OnPreRender.
            GameObject go = new GameObject("_RefractionCamera");
            _RefractionCamera = go.AddComponent<Camera>();
            //位置设置在视点相机的位置
            _RefractionCamera.transform.position = transform.position;
            _RefractionCamera.transform.rotation = transform.rotation;
        }

        if (BgCamera != null)
        {
            if (_BgRefractionCamera == null)
            {
                GameObject go2 = new GameObject("_BgRefractionCamera");
                _BgRefractionCamera = go2.AddComponent<Camera>();
                //位置设置在视点相机的位置
                _BgRefractionCamera.transform.position = transform.position;
                _BgRefractionCamera.transform.rotation = transform.rotation;
            }
        }
    }

    int oldTextureSize;

    //每帧都获取折射相机的图像
    void OnPreRender()
    {
        
        if (!enabled)
        {
            return;
        }
        CreateRefractionCamera();

        // Saved before the change so the quality setting can be put back after both renders.
        int oldLevel = QualitySettings.pixelLightCount;

        if (DiablePixelLight == true)
        {
            QualitySettings.pixelLightCount = 0;
        }


        if (BgCamera != null)
        {
            // Background pass: BgCamera's culling mask and pose, but the main camera's clear and
            // projection settings.
            CloneCameraModes(mainCamera, _BgRefractionCamera);
            //设置相机只绘制哪一层的物体
            _BgRefractionCamera.cullingMask = BgCamera.cullingMask;

            _BgRefractionCamera.targetTexture = _RefractionTexture;
            //相机的位置设置为其他相机的位置
            _BgRefractionCamera.transform.position = BgCamera.transform.position;
            _BgRefractionCamera.transform.eulerAngles = BgCamera.transform.eulerAngles;

            _BgRefractionCamera.Render();

        }

        // Writes the same texture after the background pass. It clears with the flags cloned from
        // the main camera, so those flags decide whether the background image stays visible.
        CloneCameraModes(mainCamera, _RefractionCamera);
        //设置相机只绘制哪一层的物体
        _RefractionCamera.cullingMask = RefractionLayers.value;

        _RefractionCamera.targetTexture = _RefractionTexture;
        //相机的位置设置为其他相机的位置
        _RefractionCamera.transform.position = mainCamera.transform.position;
        _RefractionCamera.transform.eulerAngles = mainCamera.transform.eulerAngles;

        _RefractionCamera.Render();

        if (DiablePixelLight == true)
        {

            QualitySettings.pixelLightCount = oldLevel;
        }

        // Rebound every frame, so a rebuilt texture reaches the material.
        if (RefreationMaterial != null)
        {
            RefreationMaterial.SetTexture("_RefractionTexture", _RefractionTexture);
        }


    }


    public RenderTexture RefractionTexture
    {
        get { return _RefractionTexture; }
    }

    private  void OnDisable()
    {
        if (_RefractionTexture)
        {
            RefractionControl.DestroyImmediate(_RefractionTexture);
            _RefractionTexture = null;
        }
    }

    /// <summary>
    /// Copies clear mode, colour, skybox, depth order, clip planes and projection from src to dest;
    /// a null dest is skipped, while src must be non-null.
    /// </summary>
    public static void CloneCameraModes(Camera src, Camera dest)
    {
        if (dest == null)
        {
            return;
        }
        // set camera flags
        dest.clearFlags = src.clearFlags;
        dest.backgroundColor = src.backgroundColor;
        if (src.clearFlags == CameraClearFlags.Skybox)
        {
            Skybox sky = src.GetComponent(typeof(Skybox)) as Skybox;
            Skybox mysky = dest.GetComponent(typeof(Skybox)) as Skybox;
            if (mysky == null)
            {
                mysky = dest.gameObject.AddComponent<Skybox>();
            }
            // dest's Skybox, added if absent, is disabled when src has no Skybox or no material;
            // otherwise it takes src's material.
            if (!sky || !sky.material)
            {
                mysky.enabled = false;
            }
            else
            {
                mysky.enabled = true;
                mysky.material = sky.material;
            }
        }

        // update other values to match current camera.
        // even if we are supplying custom camera&projection matrices,
        // some of values are used elsewhere (e.g. skybox uses far plane)
        dest.depth = src.depth;
        dest.farClipPlane = src.farClipPlane;
        dest.nearClipPlane = src.nearClipPlane;
        dest.orthographic = src.orthographic;
        dest.fieldOfView = src.fieldOfView;
        dest.aspect = src.aspect;
        dest.orthographicSize = src.orthographicSize;
    }
}
