/*
 * Renders a chosen camera into an off-screen texture scaled to 720 pixels wide and writes the
 * result as a PNG under the persistent data path. The static entry points forward to the single
 * instance stored in Awake, so Awake must run first. Shot renders, reads and writes the file in
 * one coroutine. ShotScreen and the auto-capture loop only render into the shared mSavedRender,
 * and SavePicture reads that texture back and writes the file later.
 */
using System.Collections;
using UnityEngine;
using System.IO;

public class ScreenShotUtil : MonoBehaviour {
    /// <summary>
    /// Target output width; the height follows the screen aspect ratio in Awake.
    /// </summary>
    private const float SCREEN_SHOT_WIDTH = 720f;

    /// <summary>
    /// Set by the most recent Awake; the static methods dereference it, so calling them before any
    /// instance wakes throws.
    /// </summary>
    private static ScreenShotUtil mInstance;
    
    private static string mPicturePath;
    
    private Rect captureRect;
    
    private Texture2D mSavedScreen;
    /// <summary>
    /// Shared render target for the deferred route, created lazily by the render coroutines and
    /// read and destroyed by SavePictureToPath.
    /// </summary>
    private RenderTexture mSavedRender;
    
    /// <summary>
    /// 自动截图的Camera
    /// </summary>
    public Camera captureCamera;

    //是否开始自动截图
    private bool isAutoCapture;
    /// <summary>
    /// Cleared by each ShotScreen render and set by each save, so saving again without a fresh
    /// render skips writing.
    /// </summary>
    private bool isSaved;
    
    void Awake() {
        mInstance          = this;
        mPicturePath       = Application.persistentDataPath + "/screenshot.png";
        // Example: a 1080x1920 screen gives 720/1080, about 0.667, so the rect is 720x1280; a
        // 1440x2560 screen gives 0.5 and the same 720x1280.
        var fScreenScaling = SCREEN_SHOT_WIDTH/Screen.width;
        captureRect     = new Rect(0, 0, Screen.width * fScreenScaling, Screen.height * fScreenScaling);
        isAutoCapture   = false;
    }

    public static void Shot() {
        mInstance.TackCapture();
    }
    
    static void StartAutoShot() {
        mInstance.StartAutoCapture();
    }
    
    static void StopAutoShot() {
        mInstance.StopAutoCapture();
    }

    public static void ShotScreen() {
        mInstance.ShotScreenHelper();
    }

    public static void ShotScreen(float pDelayTime) {
        mInstance.ShotScreenHelper(pDelayTime);
    }

    void ShotScreenHelper() {
        StartCoroutine(CaptureOneFrame(this.captureCamera, this.captureRect));
    }

    void ShotScreenHelper(float pDelayTime) {
        StartCoroutine(CaptureOneFrame(pDelayTime, this.captureCamera, this.captureRect));                   
    }
    /// <summary>
    /// 开始自动截图
    /// </summary>
    void StartAutoCapture() {
        // Keeps a second loop from starting while one runs, since both would render into the same
        // mSavedRender.
        if (isAutoCapture) {
            Debug.LogError("自动截图已经启动");
            return;
        }
        isAutoCapture = true;
        StartCoroutine(AutoCapture(this.captureCamera, this.captureRect));
    }

    /// <summary>
    /// 关闭自动截图
    /// </summary>
    void StopAutoCapture() {
        if (!isAutoCapture) {
            Debug.LogError("自动截图已经结束");
            return;
        }
        // The loop tests this flag on each pass, so clearing it ends the loop after its current
        // wait.
        isAutoCapture = false;
        StopCoroutine(AutoCapture(this.captureCamera, this.captureRect));
    }

    public static string SavePicture() {
        return mInstance.SavePictureToPath(mPicturePath);
    }
    /// <summary>
    /// 截图
    /// </summary>
    void TackCapture() {
        StartCoroutine(CaptureCamera(this.captureCamera, this.captureRect, mPicturePath));
    }

    /// <summary>
    /// 截图一帧
    /// </summary>
    /// <returns>The one frame.</returns>
    /// <param name="camera">Camera.</param>
    /// <param name="rect">Rect.</param>
    IEnumerator CaptureOneFrame(Camera camera, Rect rect) {
        isSaved        = false;
        // Rendering happens one frame after the call rather than immediately.
        yield return null;
        // After SavePictureToPath destroys the texture, Unity's overloaded null comparison reports
        // it as null, so a new one is made here.
        if (null == mSavedRender) {
            this.mSavedRender = new RenderTexture((int)rect.width, (int)rect.height, 24);
        }
        camera.targetTexture = this.mSavedRender;
        camera.Render();
        // Restoring a null target sends the camera's output back to the screen.
        camera.targetTexture = null;
    }

    IEnumerator CaptureOneFrame(float pDelayTime, Camera camera, Rect rect) {
        yield return new WaitForSeconds(pDelayTime);
        isSaved        = false;
        yield return null;
        if (null == mSavedRender) {
            this.mSavedRender = new RenderTexture((int)rect.width, (int)rect.height, 24);
        }
        camera.targetTexture = this.mSavedRender;
        camera.Render();
        camera.targetTexture = null;
    }

    /// <summary>
    /// 自动截图
    /// </summary>
    /// <returns>The capture.</returns>
    /// <param name="camera">Camera.</param>
    /// <param name="rect">Rect.</param>
    IEnumerator AutoCapture(Camera camera, Rect rect) {
        yield return new WaitForSeconds(1.5f);
        // Each pass overwrites the same texture, so SavePicture only ever sees the latest render,
        // taken roughly every 1.5 seconds.
        while (isAutoCapture) {
            yield return new WaitForEndOfFrame();
            if (null == mSavedRender) {
                this.mSavedRender = new RenderTexture((int)rect.width, (int)rect.height, 24);
            }
            camera.targetTexture = this.mSavedRender;
            camera.Render();
            camera.targetTexture = null;
            yield return new WaitForSeconds(1.5f);
        }
    }
    /// <summary>
    /// 截图固定的游戏物体Camera的内容
    /// http://answers.unity3d.com/questions/22954/how-to-save-a-picture-take-screenshot-from-a-camer.html
    /// </summary>
    /// <returns>The camera.</returns>
    /// <param name="camera">Camera.</param>
    /// <param name="rect">Rect.</param>
    IEnumerator CaptureCamera(Camera camera, Rect rect, string imgPath) {
        // 等待渲染线程结束
        yield return new WaitForEndOfFrame();
        // 初始化RenderTexture
        RenderTexture rt = new RenderTexture((int)rect.width, (int)rect.height, 24);
        // 设置相机的渲染目标
        camera.targetTexture = rt;
        // 开始手动渲染相机
        camera.Render();
        // 等待渲染线程结束
        yield return new WaitForEndOfFrame();
        // 激活渲染贴图读取信息
        RenderTexture.active = rt;
        // RGB24 drops alpha; ReadPixels below copies from the render texture made active above,
        // not from the screen.
        Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height,TextureFormat.RGB24, false);
        // 读取屏幕像素信息并存储为纹理数据
        screenShot.ReadPixels(rect, 0, 0);
        // 应用
        screenShot.Apply();
        // 重置相关参数，以使用camera继续在屏幕上显示图像
        camera.targetTexture = null;
        // 激活这个可以渲染主窗口的显示
        RenderTexture.active = null;
        // 销毁
        GameObject.Destroy(rt);
        yield return new WaitForEndOfFrame();
        // 最后将这些纹理数据成一个png图片文件
        byte[] bytes = screenShot.EncodeToPNG();
        // Overwrites any existing file at imgPath; this route never touches mSavedRender or
        // isSaved.
        System.IO.File.WriteAllBytes(imgPath, bytes);
        Destroy(screenShot);
    }

    private string SavePictureToPath(string imgPath) {
        if (isSaved) {
            return imgPath;
        }
        // Set before the null check, so a save with nothing rendered still blocks later saves
        // until another ShotScreen clears the flag.
        isSaved = true;
        if (null == this.mSavedRender) {
            return imgPath;
        }

        // ReadPixels reads from the active render texture, so it must be set before reading and
        // reset to null afterwards.
        RenderTexture.active = this.mSavedRender;
        this.mSavedScreen    = new Texture2D((int)captureRect.width, (int)captureRect.height, TextureFormat.RGB24, false);
        this.mSavedScreen.ReadPixels(captureRect, 0, 0);
        this.mSavedScreen.Apply();
        RenderTexture.active = null;
        Destroy(this.mSavedRender);
        byte[] bytes = this.mSavedScreen.EncodeToPNG();
        System.IO.File.WriteAllBytes(imgPath, bytes);
        // Only the encoded bytes are kept; the texture is destroyed after writing.
        Destroy(this.mSavedScreen);
        this.mSavedScreen = null;
        return imgPath;
    }

    /// <summary>
    /// Returns the fixed path even if nothing has been written there yet.
    /// </summary>
    public static string GetPicturePath() {
        return ScreenShotUtil.mPicturePath;
    }
}
