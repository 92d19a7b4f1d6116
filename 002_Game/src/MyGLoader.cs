/*
 * Makes FairyGUI loaders fetch external images through the game's asynchronous resource loader and
 * report back through the loader's success and failure callbacks.
 */
using FairyGUI;
using UnityEngine;

/// <summary>
/// 装载器扩展：包外的图片（例如 UI/AABigPic/bg_login.jpg）从 AssetsPackage 资源异步加载
/// </summary>
public class MyGLoader : GLoader
{
    protected override void LoadExternal()
    {
        string loadUrl = url;
        LGame.ResLoadManager.LoadAsync<Texture>(loadUrl, (texture) =>
        {
            // 加载期间换了 url 或已销毁时丢弃结果
            if (isDisposed || url != loadUrl)
            {
                return;
            }
            if (texture != null)
            {
                // The Unity texture is wrapped in an NTexture, the form the success callback
                // takes.
                onExternalLoadSuccess(new NTexture(texture));
            }
            else
            {
                onExternalLoadFailed();
            }
        });
    }
}
