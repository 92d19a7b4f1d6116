using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

/// <summary>
/// 游戏物件API扩展
/// </summary>
public static class GameObjectEx
{
    /// <summary>
    /// Off by default; when true, AddComponentWithLog writes one log line for each component it
    /// adds.
    /// </summary>
    private static bool IS_SHOW_LOG = false;
    /// <summary>
    /// 给游戏物体添加组件（带日志输出）
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public static T AddComponentWithLog<T>(this GameObject gameObject) where T : Component
    {
        // The line is logged before the add, so it appears even when the add itself then fails.
        if (IS_SHOW_LOG)
        {
            Logger.Log($"GameObject.AddComponent<{typeof(T)}>()");
        }

        // Unity's AddComponent adds another instance even if one of the same type is already
        // there; use GetOrAdd to reuse an existing one.
        return gameObject.AddComponent<T>();
    }

    /// <summary>
    /// 从子节点上 获取某个游戏物件
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Transform Get(this GameObject gameObject, string name)
    {
        // Unity's overloaded == also treats a destroyed object as null, so a destroyed object
        // returns null here instead of throwing.
        if (gameObject == null)
        {
            return null;
        }

        // Find matches a direct child by name or a slash-separated path such as "Panel/Title"
        // relative to this object. It also finds inactive children, but it does not search deeper
        // descendants by bare name.
        return gameObject.transform.Find(name);
    }

    /// <summary>
    /// 从子节点上 获取某个游戏物件
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private static T GetComponent<T>(GameObject gameObject, string name) where T : Component
    {
        // This lookup backs every GetXxxComponent helper below. It returns null when the object is
        // null, when the child path is not found, or when the child has no T.
        if (gameObject == null)
        {
            return default(T);
        }

        Transform child = gameObject.transform.Find(name);
        if (child != null)
        {
            // Only the found child itself is checked for T, not its descendants.
            return child.GetComponent<T>();
        }

        return default(T);
    }

    /// <summary>
    /// 从子节点中查找Text
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Text GetTextComponent(this GameObject gameObject, string name)
    {
        // A missing child and a child without the component both give null, so callers cannot tell
        // the two cases apart.
        return GetComponent<Text>(gameObject, name);
    }

    /// <summary>
    /// 从子节点中查找RawImage
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static RawImage GetRawImageComponent(this GameObject gameObject, string name)
    {
        return GetComponent<RawImage>(gameObject, name);
    }

    /// <summary>
    /// 设置组件所在物体的active
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="v"></param>
    public static void SetMonoGameobjectActive(this MonoBehaviour mono, bool v)
    {
        if (mono != null)
        {
            // This switches the whole object, so every other component on it is deactivated or
            // activated along with this one.
            mono.gameObject.SetActive(v);
        }
    }

    /// <summary>
    /// 从子节点中获取Image
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Image GetImageComponent(this GameObject gameObject, string name)
    {
        return GetComponent<Image>(gameObject, name);
    }

    /// <summary>
    /// 从子节点中获取Button
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Button GetButtonComponent(this GameObject gameObject, string name)
    {
        return GetComponent<Button>(gameObject, name);
    }

    /// <summary>
    /// 从子节点中获取ScrollRect
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static ScrollRect GetScrollRectComponent(this GameObject gameObject, string name)
    {
        return GetComponent<ScrollRect>(gameObject, name);
    }

    /// <summary>
    /// 从子节点中获取Toggle
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Toggle GetToggleComponent(this GameObject gameObject, string name)
    {
        return GetComponent<Toggle>(gameObject, name);
    }

    /// <summary>
    /// 从子节点中获取Slider
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Slider GetSliderComponent(this GameObject gameObject, string name)
    {
        return GetComponent<Slider>(gameObject, name);
    }

    /// <summary>
    /// 从子节点中获取RectTransform
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static RectTransform GetRectTransformComponent(this GameObject gameObject, string name)
    {
        return GetComponent<RectTransform>(gameObject, name);
    }

    /// <summary>
    /// 从子节点中获取ParticleSystem
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static ParticleSystem GetParticleComponent(this GameObject gameObject, string name)
    {
        return GetComponent<ParticleSystem>(gameObject, name);
    }

    /// <summary>
    /// 从子节点中获取CanvasGroup
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static CanvasGroup GetCanvasGroupComponent(this GameObject gameObject, string name)
    {
        return GetComponent<CanvasGroup>(gameObject, name);
    }

    /// <summary>
    /// 从子节点中获取Animator
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Animator GetAnimatorComponent(this GameObject gameObject, string name)
    {
        return GetComponent<Animator>(gameObject, name);
    }

    /// <summary>
    /// 从子节点中获取InputField
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static InputField GetInputFieldComponent(this GameObject gameObject, string name)
    {
        return GetComponent<InputField>(gameObject, name);
    }

    /// <summary>
    /// 从子节点中获取Animation
    /// </summary>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Animation GetAnimationComponent(this GameObject gameObject, string name)
    {
        return GetComponent<Animation>(gameObject, name);
    }

    #region 常用API扩展

    /// <summary>
    /// 添加子物体
    /// </summary>
    /// <param name="child"></param>
    public static GameObject AddChild(this GameObject gameObject, GameObject child)
    {
        // The passed object acts as a template. A copy is instantiated under this object and
        // returned, and the passed object stays where it was.
        return gameObject == null ? null : gameObject.transform.AddChild(child);
    }

    /// <summary>
    /// 物体显隐
    /// </summary>
    /// <param name="visible"></param>
    public static void SetVisible(this GameObject gameObject, bool visible)
    {
        // SetActive is skipped when the state already matches. activeSelf is the object's own
        // flag, so an object under an inactive parent still counts as visible here.
        if (gameObject == null || gameObject.activeSelf == visible)
        {
            return;
        }

        gameObject.SetActive(visible);
    }

    /// <summary>
    /// 父对象显隐
    /// </summary>
    /// <param name="visible"></param>
    public static void SetParentVisible(this GameObject gameObject, bool visible)
    {
        if (gameObject == null)
        {
            return;
        }

        // Only the direct parent is switched; grandparents keep their state.
        gameObject.transform.parent.gameObject.SetVisible(visible);
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public static void SetPosition(this GameObject gameObject, float x, float y, float z, bool local = false)
    {
        if (gameObject == null)
        {
            return;
        }

        // All three coordinates are replaced, in world space by default and in local space only
        // when local is true.
        gameObject.transform.SetPosition(x, y, z, local);
    }

    /// <summary>
    /// 设置X坐标
    /// </summary>
    /// <param name="x"></param>
    public static void SetPositionX(this GameObject gameObject, float x, bool local = false)
    {
        if (gameObject == null)
        {
            return;
        }

        gameObject.transform.SetPositionX(x, local);
    }

    /// <summary>
    /// 获取X坐标
    /// </summary>
    public static float GetPositionX(this GameObject gameObject, bool local = false)
    {
        // A null object reads as 0, which looks the same as a real coordinate of 0.
        return gameObject == null ? 0 : gameObject.transform.GetPositionX(local);
    }

    /// <summary>
    /// 设置Y坐标
    /// </summary>
    /// <param name="y"></param>
    public static void SetPositionY(this GameObject gameObject, float y, bool local = false)
    {
        if (gameObject == null)
        {
            return;
        }

        gameObject.transform.SetPositionY(y, local);
    }

    /// <summary>
    /// 获取Y坐标
    /// </summary>
    public static float GetPositionY(this GameObject gameObject, bool local = false)
    {
        return gameObject == null ? 0 : gameObject.transform.GetPositionY(local);
    }

    /// <summary>
    /// 获取Z坐标
    /// </summary>
    public static float GetPositionZ(this GameObject gameObject, bool local = false)
    {
        return gameObject == null ? 0 : gameObject.transform.GetPositionZ(local);
    }

    /// <summary>
    /// 设置大小
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public static void SetScale(this GameObject gameObject, float x, float y, float z)
    {
        if (gameObject == null)
        {
            return;
        }

        // Scale is always local here, because Unity's world scale (lossyScale) is read-only.
        gameObject.transform.SetScale(x, y, z);
    }

    /// <summary>
    /// 设置旋转
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public static void SetRotation(this GameObject gameObject, float x, float y, float z, bool local = false)
    {
        if (gameObject == null)
        {
            return;
        }

        // Angles are Euler angles in degrees.
        gameObject.transform.SetRotation(x, y, z, local);
    }

    /// <summary>
    /// 获取X旋转
    /// </summary>
    public static float GetRotationX(this GameObject gameObject, bool local = false)
    {
        if (gameObject == null)
        {
            return 0;
        }

        // Unity returns angles normalised to 0..360, so a rotation set as -90 reads back as 270.
        return local ? gameObject.transform.localEulerAngles.x : gameObject.transform.eulerAngles.x;
    }

    /// <summary>
    /// 获取Y旋转
    /// </summary>
    public static float GetRotationY(this GameObject gameObject, bool local = false)
    {
        if (gameObject == null)
        {
            return 0;
        }

        return local ? gameObject.transform.localEulerAngles.y : gameObject.transform.eulerAngles.y;
    }

    /// <summary>
    /// 获取Z旋转
    /// </summary>
    public static float GetRotationZ(this GameObject gameObject, bool local = false)
    {
        if (gameObject == null)
        {
            return 0;
        }

        return local ? gameObject.transform.localEulerAngles.z : gameObject.transform.eulerAngles.z;
    }

    /// <summary>
    /// 设置大小
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public static void SetSize(this GameObject gameObject, float width, float height)
    {
        if (gameObject == null)
        {
            return;
        }

        // This writes RectTransform.sizeDelta, which equals width and height only when the anchors
        // are not stretched.
        gameObject.transform.SetSize(width, height);
    }

    /// <summary>
    /// 设置宽度
    /// </summary>
    /// <param name="x"></param>
    public static void SetSizeX(this GameObject gameObject, float x)
    {
        if (gameObject == null)
        {
            return;
        }

        gameObject.transform.SetSizeX(x);
    }

    /// <summary>
    /// 设置高度
    /// </summary>
    /// <param name="y"></param>
    public static void SetSizeY(this GameObject gameObject, float y)
    {
        if (gameObject == null)
        {
            return;
        }

        gameObject.transform.SetSizeY(y);
    }

    /// <summary>
    /// 获取SizeDeltaX
    /// </summary>
    /// <returns></returns>
    public static float GetSizeDeltaX(this GameObject gameObject)
    {
        if (gameObject == null)
        {
            return 0;
        }

        // This has the same sizeDelta meaning as SetSize; it is not the rendered width when the
        // anchors are stretched.
        return gameObject.transform.GetSizeDeltaX();
    }

    /// <summary>
    /// 获取SizeDeltaY
    /// </summary>
    /// <returns></returns>
    public static float GetSizeDeltaY(this GameObject gameObject)
    {
        if (gameObject == null)
        {
            return 0;
        }

        return gameObject.transform.GetSizeDeltaY();
    }

    /// <summary>
    /// 插值移动
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="speed"></param>
    public static void LerpToTargetPos(this GameObject gameObject, Vector3 targetPos, float speed)
    {
        if (gameObject == null)
        {
            return;
        }

        // speed is the fraction of the remaining distance covered per call, not units per second;
        // see TransformEx.LerpToTargetPos.
        gameObject.transform.LerpToTargetPos(targetPos, speed);
    }

    /// <summary>
    /// 清理自己所有子节点
    /// </summary>
    public static void ClearChildren(this GameObject gameObject)
    {
        if (gameObject == null)
        {
            return;
        }

        // The children disappear at the end of the frame, not immediately; see
        // TransformEx.ClearChildren.
        gameObject.transform.ClearChildren();
    }

    /// <summary>
    /// 释放自己和子节点
    /// </summary>
    public static void Release(this GameObject gameObject)
    {
        if (gameObject == null)
        {
            return;
        }

        // Destroy takes effect at the end of the current frame and removes the children too. The
        // caller's reference is not set to null but compares equal to null afterwards.
        GameObject.Destroy(gameObject);
    }

    #endregion

    public static void SetParent(this GameObject gameObject, GameObject parent)
    {
        // Transform.SetParent keeps the world position by default, so local position, rotation and
        // scale are recomputed under the new parent.
        gameObject.transform.SetParent(parent.transform);
    }

    public static void SetParent(this GameObject gameObject, Transform parent)
    {
        gameObject.transform.SetParent(parent);
    }

    public static void AnimationPlay(this GameObject gameObject, string name)
    {
        // This plays on the Animation component of this object itself, not on a child.
        gameObject.transform.AnimationPlay(name);
    }
}
