/*
 * Plays a video prefab inside a FairyGUI component. PlayVideo loads and instantiates the prefab on
 * first use, sizes its render texture to the loader and shows that texture; later calls reuse the
 * same VideoPlayer. The close callback runs when the video reaches its end or when the close graph
 * is clicked, and clicking the video shows the close group when allowed. OnHide destroys the
 * player and unloads its asset bundle, and _loadId causes a load still in flight to be ignored.
 */
using System;
using AssetBundles;
using FairyGUI;
using UnityEngine;
using UnityEngine.Video;

public class CommonVideoCom
{
    private GComponent _root;

    private GLoader _loaderVideo;
    private GGroup _groupClose;
    private GGraph _graphClose;

    private VideoPlayer _videoPlayer;

    private string _videoPath;
    private bool _isClick2Close;

    private Action _onCloseCallback;

    /// <summary>
    /// Incremented by OnHide; a load callback compares it with the value captured when the load
    /// started and drops the result if they differ.
    /// </summary>
    private int _loadId;
    
    public CommonVideoCom(GComponent root)
    {
        _root = root;
        
        InitView();
    }

    private void InitView()
    {
        _loaderVideo = _root.GetChild("loaderVideo").asLoader;
        _groupClose = _root.GetChild("groupClose").asGroup;
        _graphClose = _root.GetChild("graphClose").asGraph;

        _loaderVideo.onClick.Set(OnClickLoaderVideo);
        _graphClose.onClick.Set(OnClickBtnClose);
    }

    private void OnClickLoaderVideo(EventContext context)
    {
        if (_isClick2Close)
        {
            _groupClose.visible = true;
        }
    }
    
    private void OnClickBtnClose(EventContext context)
    {
        if (_onCloseCallback != null)
        {
            _onCloseCallback.Invoke();
        }
    }
    
    public void PlayVideo(string videoPath, bool isClick2Close, Action onCloseCallback = null)
    {
        _videoPath = videoPath;
        _isClick2Close = isClick2Close;
        _onCloseCallback = onCloseCallback;
        
        // The root stays hidden until a player exists and playback starts.
        _root.visible = false;
        _groupClose.visible = false;
        
        if (_videoPlayer == null)
        {
            // Example: PlayVideo captures loadId 0, OnHide raises _loadId to 1 before loading
            // finishes, and the callback then skips instantiating.
            var loadId = _loadId;
            MonoSingleton<ResourcesManager>.Instance.LoadAsync<GameObject>(_videoPath, (go) =>
            {
                if (go != null && loadId == _loadId)
                {
                    _root.visible = true;
                    var videoGo = UnityEngine.Object.Instantiate(go);
                    // The instance survives scene loads, so it lives until OnHide destroys it.
                    UnityEngine.Object.DontDestroyOnLoad(videoGo);
                    _videoPlayer = videoGo.GetComponent<VideoPlayer>();
                    
                    _videoPlayer.loopPointReached += OnLoopPointReached;

                    // The render texture is released before its size changes, because Unity does
                    // not allow resizing a created RenderTexture, and is then recreated at the
                    // loader's size in whole pixels.
                    if (_videoPlayer.targetTexture.width != (int)_loaderVideo.width || _videoPlayer.targetTexture.height != (int)_loaderVideo.height)
                    {
                        _videoPlayer.targetTexture.Release();
                        _videoPlayer.targetTexture.width = (int)_loaderVideo.width;
                        _videoPlayer.targetTexture.height = (int)_loaderVideo.height;
                        _videoPlayer.targetTexture.Create();
                    }
            
                    _loaderVideo.image.texture = new NTexture(_videoPlayer.targetTexture);
                    
                    // Audio track 0 follows the music setting, and its volume comes from the saved
                    // volMusic preference, or 0.25 when none is stored.
                    var isOpen = Singleton<SettingModel>.Instance.GetBoolApp(SystemType.Music);
                    _videoPlayer.EnableAudioTrack(0, isOpen);
                    if (isOpen)
                    {
                        var vol = PlayerPrefs.GetFloat("volMusic", 0.25f);
                        _videoPlayer.SetDirectAudioVolume(0, vol);
                    }
                    
                    _videoPlayer.Play();
                }
            });

            return;
        }

        // On reuse the music setting is read and applied again before playing.
        var isOpen1 = Singleton<SettingModel>.Instance.GetBoolApp(SystemType.Music);
        _videoPlayer.EnableAudioTrack(0, isOpen1);
        if (isOpen1)
        {
            var vol = PlayerPrefs.GetFloat("volMusic", 0.25f);
            _videoPlayer.SetDirectAudioVolume(0, vol);
        }
        _root.visible = true;
        _videoPlayer.Play();
    }

    private void OnLoopPointReached(VideoPlayer source)
    {
        if (_onCloseCallback != null)
        {
            _onCloseCallback.Invoke();
        }
    }

    public void OnHide()
    {
        _loadId++;
        if (_videoPlayer != null)
        {
            _videoPlayer.Stop();
            _videoPlayer.targetTexture.Release();
                
            UnityEngine.Object.Destroy(_videoPlayer.gameObject);
            _videoPlayer = null;
                
            MonoSingleton<AssetBundleManager>.Instance.RemoveAsset(_videoPath);
            // The bundle name is the path lowercased, with slashes turned into dots and .ab added,
            // e.g. Video/Intro becomes video.intro.ab.
            var abName = string.Format("{0}.ab", _videoPath.ToLower().Replace("/", "."));
                
            MonoSingleton<AssetBundleManager>.Instance.TryUnloadAssetBundle(abName, true);
            Resources.UnloadUnusedAssets();
        }
    }
}
