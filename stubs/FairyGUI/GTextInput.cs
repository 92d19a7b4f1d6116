// Stand-in for FairyGUI's GTextInput: an editable text field.
namespace FairyGUI
{
    public class GTextInput : GTextField
    {
        public bool editable { get; set; } = true;
        public int maxLength { get; set; }
        public string promptText { get; set; }

        protected override void CreateDisplayObject()
        {
            displayObject = new InputTextField();
        }

        public EventListener onChanged
        {
            get { return GetListener("onChanged"); }
        }

        /// <summary>What typing does: replaces the text (cut to maxLength) and calls onChanged.</summary>
        public void SimulateInput(string value)
        {
            if (!editable)
                return;
            value = value ?? string.Empty;
            if (maxLength > 0 && value.Length > maxLength)
                value = value.Substring(0, maxLength);
            text = value;
            DispatchEvent("onChanged", null);
        }
    }
}
