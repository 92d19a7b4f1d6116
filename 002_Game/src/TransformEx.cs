/*
 * Extension methods on Transform and GameObject: they find named children and their components,
 * clone a template under a parent, toggle visibility, read or write single position, rotation and
 * scale components and RectTransform sizes, lerp toward a point, destroy children and play legacy
 * animations. Most methods return early, or return null or 0, when the receiver is null, so a
 * missing object looks the same as a zero value. Setters copy the struct, change fields and assign
 * it back. Several methods delegate to GameObjectEx.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 模型变换API扩展
/// </summary>
public static class TransformEx
{
    /// <summary>
    /// Returns the T already on go, or adds one when GetComponent finds none. The add goes through
    /// AddComponentWithLog, which logs the type name only when GameObjectEx's IS_SHOW_LOG flag is
    /// set. The MonoBehaviour constraint rules out built-in components such as Transform or
    /// Rigidbody.
    /// </summary>
    public static T GetOrAdd<T>(this GameObject go) where T:MonoBehaviour
    {
        T t = go.GetComponent<T>();
        if (t == null)
        {
            t = go.AddComponentWithLog<T>();
        }

        return t;
    }
    /// <summary>
    /// 从子节点上 获取某个游戏物件
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Transform Get(this Transform transform, string name)
    {
        if (transform == null)
        {
            return null;
        }
        // Find matches only direct children by name, but accepts a slash-separated path such as
        // "Panel/Title" to reach deeper. It returns null when nothing matches.
        return transform.Find(name);
    }

    /// <summary>
    /// 从子节点上 获取某个游戏物件
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private static T GetComponent<T>(Transform transform, string name) where T : Component
    {
        // Shared by every typed getter below. Null comes back when the receiver is null, when no
        // child has the name, or when that child lacks a T, and callers cannot tell these cases
        // apart.
        if (transform == null)
        {
            return default(T);
        }

        Transform child = transform.Find(name);
        if (child != null)
        {
            return child.GetComponent<T>();
        }

        return default(T);
    }

    /// <summary>
    /// 从子节点中查找Text
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Text GetTextComponent(this Transform transform, string name)
    {
        // Each typed getter only wraps the private GetComponent, so its lookup path and null rules
        // hold for all of them.
        return GetComponent<Text>(transform, name);
    }

    /// <summary>
    /// 从子节点中获取Image
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Image GetImageComponent(this Transform transform, string name)
    {
        return GetComponent<Image>(transform, name);
    }

    /// <summary>
    /// 从子节点中获取Button
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Button GetButtonComponent(this Transform transform, string name)
    {
        return GetComponent<Button>(transform, name);
    }

    /// <summary>
    /// 从子节点中获取ScrollRect
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static ScrollRect GetScrollRectComponent(this Transform transform, string name)
    {
        return GetComponent<ScrollRect>(transform, name);
    }

    /// <summary>
    /// 从子节点中获取Toggle
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Toggle GetToggleComponent(this Transform transform, string name)
    {
        return GetComponent<Toggle>(transform, name);
    }

    /// <summary>
    /// 从子节点中获取Slider
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Slider GetSliderComponent(this Transform transform, string name)
    {
        return GetComponent<Slider>(transform, name);
    }

    /// <summary>
    /// 从子节点中获取RectTransform
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static RectTransform GetRectTransformComponent(this Transform transform, string name)
    {
        return GetComponent<RectTransform>(transform, name);
    }

    /// <summary>
    /// 从子节点中获取ParticleSystem
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static ParticleSystem GetParticleComponent(this Transform transform, string name)
    {
        return GetComponent<ParticleSystem>(transform, name);
    }

    /// <summary>
    /// 从子节点中获取CanvasGroup
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static CanvasGroup GetCanvasGroupComponent(this Transform transform, string name)
    {
        return GetComponent<CanvasGroup>(transform, name);
    }

    /// <summary>
    /// 从子节点中获取Animator
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Animator GetAnimatorComponent(this Transform transform, string name)
    {
        return GetComponent<Animator>(transform, name);
    }

    /// <summary>
    /// 从子节点中获取InputField
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static InputField GetInputFieldComponent(this Transform transform, string name)
    {
        return GetComponent<InputField>(transform, name);
    }

    /// <summary>
    /// 从子节点中获取Animation
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Animation GetAnimationComponent(this Transform transform, string name)
    {
        return GetComponent<Animation>(transform, name);
    }

    #region 常用API扩展

    /// <summary>
    /// 添加子物体
    /// </summary>
    /// <param name="child"></param>
    public static GameObject AddChild(this Transform transform, GameObject child)
    {
        // Nothing is created unless both the parent and the template are non-null.
        if (transform == null || child == null)
        {
            return null;
        }

        // Instantiate clones child instead of moving it, and the clone is what is returned. With
        // this parent overload, the clone keeps the original's local position, rotation and scale
        // relative to the new parent.
        return GameObject.Instantiate(child, transform);
    }

    /// <summary>
    /// 物体显隐
    /// </summary>
    /// <param name="visible"></param>
    public static void SetVisible(this Transform transform, bool visible)
    {
        if (transform == null)
        {
            return;
        }

        // The GameObject version calls SetActive only when activeSelf differs, so repeated calls
        // with the same value do nothing.
        transform.gameObject.SetVisible(visible);
    }

    /// <summary>
    /// 父对象显隐
    /// </summary>
    /// <param name="visible"></param>
    public static void SetParentVisible(this Transform transform, bool visible)
    {
        if (transform == null)
        {
            return;
        }

        // Acts on the direct parent. Hiding it deactivates the receiver and all its siblings in
        // the hierarchy; showing it restores only those whose own activeSelf is true.
        transform.parent.gameObject.SetVisible(visible);
    }

    /// <summary>
    /// 设置位置
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public static void SetPosition(this Transform transform, float x, float y, float z, bool local = false)
    {
        if (transform == null)
        {
            return;
        }

        // local picks localPosition, relative to the parent, over world position. Set replaces all
        // three components, so passing (1,2,3) yields exactly (1,2,3) whatever was there before.
        if (local)
        {
            Vector3 pos = transform.localPosition;
            pos.Set(x, y, z);
            transform.localPosition = pos;
        }
        else
        {
            Vector3 pos = transform.position;
            pos.Set(x, y, z);
            transform.position = pos;
        }
    }

    /// <summary>
    /// 设置X坐标
    /// </summary>
    /// <param name="x"></param>
    public static void SetPositionX(this Transform transform, float x, bool local = false)
    {
        if (transform == null)
        {
            return;
        }

        // Vector3 is a struct, so transform.position.x cannot be assigned directly. The copy is
        // changed and written back with y and z kept: a world position of (4,5,6) with x = 1
        // becomes (1,5,6).
        if (local)
        {
            Vector3 pos = transform.localPosition;
            pos.x = x;
            transform.localPosition = pos;
        }
        else
        {
            Vector3 pos = transform.position;
            pos.x = x;
            transform.position = pos;
        }
    }

    /// <summary>
    /// 获取X坐标
    /// </summary>
    public static float GetPositionX(this Transform transform, bool local = false)
    {
        // A null receiver gives 0, the same as a real coordinate of 0.
        return transform == null ? 0 : (local ? (transform.localPosition.x) : transform.position.x);
    }

    /// <summary>
    /// 设置Y坐标
    /// </summary>
    /// <param name="y"></param>
    public static void SetPositionY(this Transform transform, float y, bool local = false)
    {
        if (transform == null)
        {
            return;
        }

        // Same copy, change and assign pattern as SetPositionX, changing only y.
        if (local)
        {
            Vector3 pos = transform.localPosition;
            pos.y = y;
            transform.localPosition = pos;
        }
        else
        {
            Vector3 pos = transform.position;
            pos.y = y;
            transform.position = pos;
        }
    }

    /// <summary>
    /// 获取Y坐标
    /// </summary>
    public static float GetPositionY(this Transform transform, bool local = false)
    {
        return transform == null ? 0 : (local ? (transform.localPosition.y) : transform.position.y);
    }
    
    /// <summary>
    /// 获取Z坐标
    /// </summary>
    public static float GetPositionZ(this Transform transform, bool local = false)
    {
        return transform == null ? 0 : (local ? (transform.localPosition.z) : transform.position.z);
    }

    /// <summary>
    /// 设置Z坐标
    /// </summary>
    /// <param name="z"></param>
    public static void SetPositionZ(this Transform transform, float z, bool local = false)
    {
        if (transform == null)
        {
            return;
        }

        // Same pattern again, changing only z in the chosen space.
        if (local)
        {
            Vector3 pos = transform.localPosition;
            pos.z = z;
            transform.localPosition = pos;
        }
        else
        {
            Vector3 pos = transform.position;
            pos.z = z;
            transform.position = pos;
        }
    }

    /// <summary>
    /// 设置大小
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public static void SetScale(this Transform transform, float x, float y, float z)
    {
        if (transform == null)
        {
            return;
        }

        // localScale is written only when some component differs, using exact float comparison. A
        // current scale of (1,1,1) with arguments (1,1,1) leaves the transform untouched, while
        // (2,1,1) assigns a new value.
        Vector3 scale = transform.localScale;
        if (scale.x != x || scale.y != y || scale.z != z)
        {
            scale.Set(x, y, z);
            transform.localScale = scale;
        }
    }

    /// <summary>
    /// 设置X大小
    /// </summary>
    /// <param name="x"></param>
    public static void SetScaleX(this Transform transform, float x)
    {
        if (transform == null)
        {
            return;
        }

        // Passes the current y and z through SetScale, so only x changes and the unchanged-value
        // check still applies.
        transform.SetScale(x, transform.localScale.y, transform.localScale.z);
    }

    /// <summary>
    /// 设置Y大小
    /// </summary>
    /// <param name="y"></param>
    public static void SetScaleY(this Transform transform, float y)
    {
        if (transform == null)
        {
            return;
        }

        transform.SetScale(transform.localScale.x, y, transform.localScale.z);
    }

    /// <summary>
    /// 设置Z大小
    /// </summary>
    /// <param name="z"></param>
    public static void SetScaleZ(this Transform transform, float z)
    {
        if (transform == null)
        {
            return;
        }

        transform.SetScale(transform.localScale.x, transform.localScale.y, z);
    }

    /// <summary>
    /// 获取X大小
    /// </summary>
    public static float GetScaleX(this Transform transform)
    {
        // Reads localScale, so any scale from parents is not included.
        return transform == null ? 0 : transform.localScale.x;
    }

    /// <summary>
    /// 获取Y大小
    /// </summary>
    public static float GetScaleY(this Transform transform)
    {
        return transform == null ? 0 : transform.localScale.y;
    }

    /// <summary>
    /// 获取Z大小
    /// </summary>
    public static float GetScaleZ(this Transform transform)
    {
        return transform == null ? 0 : transform.localScale.z;
    }

    /// <summary>
    /// 设置旋转
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public static void SetRotation(this Transform transform, float x, float y, float z, bool local = false)
    {
        if (transform == null)
        {
            return;
        }

        // Euler angles are stored as a rotation, so reading them back can give a different but
        // equivalent triple. For example, setting x to -90 reads back as 270 through GetRotationX.
        if (local)
        {
            Vector3 eulerAngles = transform.localEulerAngles;
            eulerAngles.Set(x, y, z);
            transform.localEulerAngles = eulerAngles;
        }
        else
        {
            Vector3 eulerAngles = transform.eulerAngles;
            eulerAngles.Set(x, y, z);
            transform.eulerAngles = eulerAngles;
        }
    }

    /// <summary>
    /// 获取X旋转
    /// </summary>
    public static float GetRotationX(this Transform transform, bool local = false)
    {
        // Unity reports euler angles in the 0 to 360 range, so comparisons against negative angles
        // need normalizing first.
        return transform == null ? 0 : local ? transform.localEulerAngles.x : transform.eulerAngles.x;
    }

    /// <summary>
    /// 获取Y旋转
    /// </summary>
    public static float GetRotationY(this Transform transform, bool local = false)
    {
        return transform == null ? 0 : local ? (transform.localEulerAngles.y) : transform.eulerAngles.y;
    }

    /// <summary>
    /// 获取Z旋转
    /// </summary>
    public static float GetRotationZ(this Transform transform, bool local = false)
    {
        return transform == null ? 0 : local ? (transform.localEulerAngles.z) : transform.eulerAngles.z;
    }

    /// <summary>
    /// 设置大小
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public static void SetSize(this Transform transform, float width, float height)
    {
        if (transform == null)
        {
            return;
        }

        // The receiver is expected to be a UI object carrying a RectTransform. sizeDelta equals
        // the width and height only when the anchors meet at one point; with stretched anchors it
        // is the amount added to the anchor area.
        RectTransform rectTrans = transform.GetComponent<RectTransform>();
        Vector2 vSize = rectTrans.sizeDelta;
        vSize.x = width;
        vSize.y = height;
        rectTrans.sizeDelta = vSize;
    }

    /// <summary>
    /// 设置宽度
    /// </summary>
    /// <param name="x"></param>
    public static void SetSizeX(this Transform transform, float x)
    {
        if (transform == null)
        {
            return;
        }

        // Keeps the current height and replaces only the width in sizeDelta.
        RectTransform rectTrans = transform.GetComponent<RectTransform>();
        Vector2 vSize = rectTrans.sizeDelta;
        vSize.x = x;
        rectTrans.sizeDelta = vSize;
    }

    /// <summary>
    /// 设置高度
    /// </summary>
    /// <param name="y"></param>
    public static void SetSizeY(this Transform transform, float y)
    {
        if (transform == null)
        {
            return;
        }

        // Keeps the current width and replaces only the height in sizeDelta.
        RectTransform rectTrans = transform.GetComponent<RectTransform>();
        Vector2 vSize = rectTrans.sizeDelta;
        vSize.y = y;
        rectTrans.sizeDelta = vSize;
    }

    /// <summary>
    /// 获取SizeDeltaX
    /// </summary>
    /// <returns></returns>
    public static float GetSizeDeltaX(this Transform transform)
    {
        // Returns sizeDelta.x, which is the visible width only for point anchors, as noted for
        // SetSize.
        return transform == null ? 0 : (transform.GetComponent<RectTransform>().sizeDelta.x);
    }

    /// <summary>
    /// 获取SizeDeltaY
    /// </summary>
    /// <returns></returns>
    public static float GetSizeDeltaY(this Transform transform)
    {
        return transform == null ? 0 : (transform.GetComponent<RectTransform>().sizeDelta.y);
    }

    /// <summary>
    /// 插值移动
    /// </summary>
    /// <param name="targetPos"></param>
    /// <param name="speed"></param>
    public static void LerpToTargetPos(this Transform transform, Vector3 targetPos, float speed)
    {
        if (transform == null)
        {
            return;
        }

        // speed is Lerp's t, clamped to 0..1, so each call covers that fraction of the remaining
        // distance. From (0,0,0) toward (10,0,0) with speed 0.2, the first call moves to (2,0,0)
        // and the next to (3.6,0,0). Called every frame, the object slows as it nears the target;
        // speed 1 or more snaps straight to it.
        transform.position = Vector3.Lerp(transform.position, targetPos, speed);
    }

    /// <summary>
    /// 清理自己所有子节点
    /// </summary>
    public static void ClearChildren(this Transform transform)
    {
        if (transform == null)
        {
            return;
        }

        // Destroy is deferred to the end of the frame, so childCount and GetChild indices stay
        // fixed during the loop and every child is visited. Until then the children still exist
        // and are still counted.
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject.Destroy(transform.GetChild(i).gameObject);
        }
    }

    #endregion

    public static void AnimationPlay(this Transform transform, string name)
    {
        // A null or empty clip name returns before any component lookup.
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        Animation ani = transform.GetComponent<Animation>();
        // Objects without a legacy Animation component are skipped without error.
        if (ani == null)
        {
            return;
        }

        // Enabling first lets a disabled Animation component play. Play starts the named clip and
        // stops the others in the same layer.
        ani.enabled = true;
        ani.Play(name);
    }
}
