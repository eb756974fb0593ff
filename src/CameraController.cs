/*
 * Drives the orthographic main camera. Reset restores a default position and size, Follow eases
 * the camera toward a target and keeps the view inside BOUNDS_MAP, and Zooming tweens the
 * orthographic size from a pinch gesture. Follow clamps position against the map box, while
 * zooming clamps against limits read from the MOVE_BOUNDS curves at the current size. Freeze
 * blocks only Zooming; Follow still moves the camera.
 */
using Candy;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class CameraController : MonoSingleton<CameraController>
{
    [SerializeField]
    private Camera ui_Camera;

    [SerializeField]
    private Camera ob_camera;

    [SerializeField]
    private AnimationCurve MOVE_BOUNDS_X;

    [SerializeField]
    private AnimationCurve MOVE_BOUNDS_Y;

    [SerializeField]
    private Bounds BOUNDS_MAP;

    // 镜头运动默认 X,Y
    private static readonly Vector2 MOVE_DEFAULT = new Vector2(0.519530654f, 6.69639444f);

    // 镜头移动速度
    private static readonly float MOVE_SPEED = 10;

    // 镜头默认尺寸
    private static readonly float ZOOM_DEFAULT = 8;

    // 镜头默认最小尺寸
    private static readonly float ZOOM_MIN = 5;

    // 镜头默认最大尺寸
    private static readonly float ZOOM_MAX = 16;

    // 缩放速度
    private static readonly float ZOOM_SPEED = 0.05f;

    // 缩放时间
    private static readonly float ZOOM_TIME = 0.7f;

    // 跟随时间
    private static readonly float FOLLOW_TIME = 1.0f;

    private bool _isFrozen;

    // 当前的缩放动画
    private Tweener _zoomTweener;

    /// <summary> UI相机 </summary>
    public Camera UICamera => this.ui_Camera;

    /// <summary> 主相机 </summary>
    public Camera MainCamera => this.ob_camera;

    /// <summary> 设置相机复位 </summary>
    public void Reset()
    {
        this.ob_camera.gameObject.transform.position = new Vector3(MOVE_DEFAULT.x, MOVE_DEFAULT.y, this.ob_camera.gameObject.transform.position.z);
        this.ob_camera.orthographicSize = ZOOM_DEFAULT;
    }

    /// <summary> 镜头跟随移动 </summary>
    public void Follow(bool isFollow, Vector3 position)
    {
        Vector3 mapPosition = this.ob_camera.gameObject.transform.position;

        //! 可以朝该位置移动
        if (isFollow)
        {
            if (Mathf.Abs(mapPosition.x - position.x) > 0)
            {
                // The Lerp fraction is FOLLOW_TIME times the frame time, so at 0.02 s per frame
                // the camera covers 2% of the remaining gap per call. From 0 toward 10, the first
                // step lands at 0.2, so it needs a call every frame to keep closing in.
                mapPosition.x = Mathf.Lerp(mapPosition.x, position.x, FOLLOW_TIME * Time.deltaTime); 
            }

            if (Mathf.Abs(mapPosition.y - position.y) > 0)
            {
                mapPosition.y = Mathf.Lerp(mapPosition.y, position.y, FOLLOW_TIME * Time.deltaTime); 
            }
        }

        // 矩形边界有个问题，就是无论镜头小还是大，最终看到的显示宽度是一致的，所以，需要限制宽度的边界
        float boundsWidth = this.ob_camera.orthographicSize * ((float)Screen.width / Screen.height);
        mapPosition.x = Mathf.Clamp(mapPosition.x, BOUNDS_MAP.min.x + boundsWidth, BOUNDS_MAP.max.x - boundsWidth);
        // Vertically the half height is the orthographic size itself, so the camera centre stays
        // that far inside the map box.
        mapPosition.y = Mathf.Clamp(mapPosition.y, BOUNDS_MAP.min.y + this.ob_camera.orthographicSize, BOUNDS_MAP.max.y - this.ob_camera.orthographicSize);

        this.ob_camera.gameObject.transform.position = mapPosition;
    }

    /// <summary> 设置操作相机冻结 </summary>
    public void Freeze(bool isFrozen)
    {
        this._isFrozen = isFrozen;
    }

	/// <summary> 缩放相机 </summary>
	public void Zooming(Gesture gesture)
    {
        // 如果操作冻结，则跳过相机缩放
        if (this._isFrozen) return;
        // 新的缩放接替上一次还没结束的缩放
        if (this._zoomTweener != null) this._zoomTweener.Kill();
        // The target size is the current size minus deltaPinch times 0.05, so a pinch delta of 40
        // shrinks the size by 2 (zooming in) over 0.7 seconds. Each tween step clamps the size to
        // 5..16, then clamps the position to plus or minus the curve values at the new size.
        this._zoomTweener = DOTween.To(() => this.ob_camera.orthographicSize, (n) =>
        {
            this.ob_camera.orthographicSize = Mathf.Clamp(n, ZOOM_MIN, ZOOM_MAX);

            Vector3 position = this.ob_camera.gameObject.transform.position;
            position.x = Mathf.Clamp(this.ob_camera.gameObject.transform.position.x, -MOVE_BOUNDS_X.Evaluate(this.ob_camera.orthographicSize), MOVE_BOUNDS_X.Evaluate(this.ob_camera.orthographicSize));
            position.y = Mathf.Clamp(this.ob_camera.gameObject.transform.position.y, -MOVE_BOUNDS_Y.Evaluate(this.ob_camera.orthographicSize), MOVE_BOUNDS_Y.Evaluate(this.ob_camera.orthographicSize));

            this.ob_camera.gameObject.transform.position = position;

        }, this.ob_camera.orthographicSize - gesture.deltaPinch * ZOOM_SPEED, ZOOM_TIME);
    }
}
