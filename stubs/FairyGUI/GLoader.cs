// Stand-in for FairyGUI's GLoader: loads a package item or an outside picture by url.
using UnityEngine;

namespace FairyGUI
{
    public class GLoader : GObject
    {
        private string _url;
        private NTexture _texture;
        private GObject _content2;
        private readonly Image _image = new Image();

        /// <summary>
        /// autoSize, fill, align and verticalAlign are only stored in this stub. FairyGUI resizes
        /// and places the loaded content whenever they change.
        /// </summary>
        public bool autoSize { get; set; }
        public FillType fill { get; set; }
        public AlignType align { get; set; }
        public VertAlignType verticalAlign { get; set; }

        /// <summary>The picture node (its texture is the loaded one).</summary>
        public Image image
        {
            get { return _image; }
        }

        /// <summary>The component when the url names a component of a package.</summary>
        public GComponent component
        {
            get { return _content2 as GComponent; }
        }

        public NTexture texture
        {
            get { return _texture; }
            set
            {
                _texture = value;
                _image.texture = value;
            }
        }

        public string url
        {
            get { return _url; }
            set
            {
                if (_url == value)
                    return;
                ClearContent();
                _url = value;
                LoadContent();
            }
        }

        public override string icon
        {
            get { return _url; }
            set { url = value; }
        }

        protected void LoadContent()
        {
            if (string.IsNullOrEmpty(_url))
                return;
            if (_url.StartsWith(UIPackage.URLPrefix))
                LoadFromPackage(_url);
            else
                LoadExternal();
        }

        protected void LoadFromPackage(string itemURL)
        {
            PackageItem item = UIPackage.GetItemByURL(itemURL);
            if (item == null)
            {
                SetErrorState();
                return;
            }
            // In this stub, image and movie clip items load nothing, so texture stays null for
            // them. FairyGUI shows the item's picture or plays its animation.
            if (item.type == PackageItemType.Component)
                _content2 = UIPackage.CreateObjectFromURL(itemURL);
        }

        /// <summary>Loads a url outside the packages (from Resources here); subclasses load it their way.</summary>
        protected virtual void LoadExternal()
        {
            Texture tex = Resources.Load<Texture>(_url);
            if (tex != null)
                onExternalLoadSuccess(new NTexture(tex));
            else
                onExternalLoadFailed();
        }

        protected virtual void FreeExternal(NTexture texture)
        {
        }

        protected void onExternalLoadSuccess(NTexture texture)
        {
            this.texture = texture;
        }

        protected void onExternalLoadFailed()
        {
            SetErrorState();
        }

        private void SetErrorState()
        {
            texture = null;
        }

        private void ClearContent()
        {
            if (_texture != null)
            {
                if (_url != null && !_url.StartsWith(UIPackage.URLPrefix))
                    FreeExternal(_texture);
                texture = null;
            }
            if (_content2 != null)
            {
                _content2.Dispose();
                _content2 = null;
            }
        }

        public override void Dispose()
        {
            if (isDisposed)
                return;
            ClearContent();
            base.Dispose();
        }
    }
}
