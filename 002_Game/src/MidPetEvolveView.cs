/*
 * Binds the star-up panel's children to typed fields: a ctNull controller, three pet item buttons,
 * the star-up button and two skill buttons, a cost group, attribute and condition lists, quality
 * and cost loaders, and text fields. The fields come in numbered sets, _1 and _2 for the stars,
 * quality loaders, attribute lists and skill buttons, and _1 to _3 for the pet items and their
 * text, so a caller that indexes them must keep the suffixes aligned.
 */
using FairyGUI;

public class MidPetEvolveView
{
    public Controller ctNull;
    public GButton btnPetItem_1;
    public GButton btnPetItem_2;
    public GButton btnPetItem_3;
    public GButton btnUpStar;
    public GButton btnSkill_1;
    public GButton btnSkill_2;
    /// <summary>
    /// groupCost is bound as a GGroup, so setting its visible flag affects the children grouped
    /// under it in the layout, not the other fields of this wrapper.
    /// </summary>
    public GGroup groupCost;
    public GList listAttr_1;
    public GList listAttr_2;
    public GList listConditions;
    public GLoader loaderQuality_1;
    public GLoader loaderQuality_2;
    public GLoader loaderCostItem;
    public GTextField textStar_1;
    public GTextField textStar_2;
    public GTextField textPetImte_1;
    public GTextField textPetImte_2;
    public GTextField textPetImte_3;
    public GTextField textCostItem;
    public GTextField textDes_2;
    public MidPetEvolveView(GComponent root)
    {
        ctNull = root.GetController("ctNull");
        btnPetItem_1 = root.GetChild("btnPetItem_1").asButton;
        btnPetItem_2 = root.GetChild("btnPetItem_2").asButton;
        btnPetItem_3 = root.GetChild("btnPetItem_3").asButton;
        btnUpStar = root.GetChild("btnUpStar").asButton;
        btnSkill_1 = root.GetChild("btnSkill_1").asButton;
        btnSkill_2 = root.GetChild("btnSkill_2").asButton;
        groupCost = root.GetChild("groupCost").asGroup;
        listAttr_1 = root.GetChild("listAttr_1").asList;
        listAttr_2 = root.GetChild("listAttr_2").asList;
        listConditions = root.GetChild("listConditions").asList;
        loaderQuality_1 = root.GetChild("loaderQuality_1").asLoader;
        loaderQuality_2 = root.GetChild("loaderQuality_2").asLoader;
        loaderCostItem = root.GetChild("loaderCostItem").asLoader;
        textStar_1 = root.GetChild("textStar_1").asTextField;
        textStar_2 = root.GetChild("textStar_2").asTextField;
        // The lookup strings must match the layout's child names exactly, including textPetImte as
        // it is written.
        textPetImte_1 = root.GetChild("textPetImte_1").asTextField;
        textPetImte_2 = root.GetChild("textPetImte_2").asTextField;
        textPetImte_3 = root.GetChild("textPetImte_3").asTextField;
        textCostItem = root.GetChild("textCostItem").asTextField;
        textDes_2 = root.GetChild("textDes_2").asTextField;
    }
}
