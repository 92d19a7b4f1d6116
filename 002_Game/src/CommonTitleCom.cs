/*
 * Shows a title looked up by id in TitleDB, either as an image in a loader or as a prefab effect
 * placed in a graph holder. SetData clears whatever was shown before, and Clear and Dispose
 * release the loader image or destroy the prefab.
 */
using FairyGUI;
using FairyGUI.Utils;

public class CommonTitleCom : GComponent
{
    public const string URL = "ui://Common/CommonTitleCom";

    private GLoader loaderTitle;
    private GGraph graphTitle;
    private int _titleId;

    public override void ConstructFromXML(XML xml)
    {
        base.ConstructFromXML(xml);
            
        loaderTitle = GetChild("loaderTitle").asLoader;
        graphTitle = GetChild("graphTitle").asGraph;
    }

    public void SetData(int titleId, FillType fillType = FillType.None, VertAlignType vAlign = VertAlignType.Middle, bool isForceImg = false)
    {
        // Repeating the current id does nothing; since _titleId starts at 0 and Clear resets it to
        // 0, id 0 is never loaded.
        if (_titleId == titleId)
        {
            return;
        }
        
        Clear();

        _titleId = titleId;
        
        var titleMeta = Singleton<DaoManager>.Instance.Query(DBName.TitleDB, _titleId) as TitleMeta;

        // ResType 1 or isForceImg uses the loader; isForceImg is also passed on to GetResPath.
        if (titleMeta.ResType == 1 || isForceImg)
        {
            loaderTitle.visible = true;
            loaderTitle.fill = fillType;
            loaderTitle.verticalAlign = vAlign;
            loaderTitle.url = titleMeta.GetResPath(isForceImg);
            return;
        }

        // ResType 2 loads a prefab into graphTitle at scale 100; any other ResType shows nothing.
        if (titleMeta.ResType == 2)
        {
            graphTitle.visible = true;
            Singleton<UIPrefabManager>.Instance.ShowUIPrefab(graphTitle, titleMeta.GetResPath(),
                (go) =>
                {
                    var meshRenderer = go.GetComponent<UnityEngine.MeshRenderer>();

                    if (meshRenderer != null && meshRenderer.sharedMaterial != null)
                    {
                        // Each renderer gets a new Material copied from the shared one, so changes
                        // to this instance's materials do not reach the shared asset or other
                        // titles.
                        meshRenderer.material = new UnityEngine.Material(meshRenderer.sharedMaterial);
                    }

                    foreach (var ps in go.GetComponentsInChildren<UnityEngine.ParticleSystem>())
                    {
                        var psRenderer = ps.GetComponent<UnityEngine.ParticleSystemRenderer>();
                        
                        if (psRenderer.sharedMaterial != null)
                        {
                            psRenderer.material = new UnityEngine.Material(psRenderer.sharedMaterial);
                        }
                    }
                }, false, false, new UnityEngine.Vector3(100, 100, 100), UnityEngine.Vector3.zero);
        }
    }

    public void Clear()
    {
        _titleId = 0;
        
        // Only the visible part is reset, which is the one SetData turned on.
        if (loaderTitle.visible)
        {
            loaderTitle.url = "";
            loaderTitle.visible = false;
        }

        if (graphTitle.visible)
        {
            Singleton<UIPrefabManager>.Instance.DestroyUIPrefab(graphTitle);
            graphTitle.visible = false;
        }
    }

    public override void Dispose()
    {
        Clear();
        base.Dispose();
    }
}
