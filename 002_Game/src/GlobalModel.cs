///<summary>
///功 能： 全局数据
///文 件： GlobalModel.cs
///版 本： V1.0
///</summary>
using UnityEngine;

public class GlobalModel :Singleton<GlobalModel>
{
    public bool isOpenPhotoMode;
    
    public bool isTestShowCharPos;
    

    /// <summary>
    /// The enum's default value means the type has not been read yet; both accessors then load it
    /// from PlayerPrefs, falling back to Normal.
    /// </summary>
    private EnumCameraFollowType _cameraFollowType;
    
    /// <summary>
    /// These three camera values are kept in memory only, are never written to PlayerPrefs, and
    /// read as 0 until they are first saved.
    /// </summary>
    private float _angleX;
    private float _curDistance;
    private float _tempDistance;
    
    public override void Dispose()
    {
    }

    #region 相机

    //返回当前相机跟随的类型
    public EnumCameraFollowType GetCameraFollowType()
    {
        if (_cameraFollowType == default)
        {
            _cameraFollowType =
                (EnumCameraFollowType)PlayerPrefs.GetInt("CameraFollowType", (int)EnumCameraFollowType.Normal);
        }

        return _cameraFollowType;
    }

    public void SetCameraFollowType(EnumCameraFollowType cameraFollowType)
    {
        // The stored value is loaded before the comparison, so asking for the type that is already
        // saved returns early.
        if (_cameraFollowType == default)
        {
            _cameraFollowType =
                (EnumCameraFollowType)PlayerPrefs.GetInt("CameraFollowType", (int)EnumCameraFollowType.Normal);
        }

        if (_cameraFollowType == cameraFollowType)
        {
            // An unchanged type does nothing: nothing is written to PlayerPrefs and no event is
            // sent.
            return;
        }
        _cameraFollowType = cameraFollowType;
        // Written and saved right away so the choice lasts between sessions, and then
        // CameraDefaultAngle is broadcast through EventCenter.
        PlayerPrefs.SetInt("CameraFollowType", (int)_cameraFollowType);
        PlayerPrefs.Save();

        Singleton<EventCenter>.Instance.Broadcast(EventEnum.CameraDefaultAngle);
    }
    
    public void SaveCameraAngleX(float angle)
    {
        _angleX = angle;
    }
    
    public float GetCameraAngleX()
    {
        return _angleX;
    }


    public void SaveCameraDistance(float distance)
    {
        _curDistance = distance;
    }
    
    public float GetCameraDistance()
    {
        return _curDistance;
    }
    
    public void SaveCameraTempDistance(float distance)
    {
        _tempDistance = distance;
    }
    
    public float GetCameraTempDistance()
    {
        return _tempDistance;
    }

    #endregion

}
