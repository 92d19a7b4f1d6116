// Stand-in for FairyGUI's GTextField: a text with format and {var} templates; nothing is drawn.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace FairyGUI
{
    public class GTextField : GObject
    {
        protected string _text = string.Empty;
        private TextFormat _textFormat = new TextFormat();
        private Dictionary<string, string> _templateVars;

        public AutoSizeType autoSize { get; set; } = AutoSizeType.Both;
        public VertAlignType verticalAlign { get; set; }

        public override string text
        {
            get { return _text; }
            set { _text = value ?? string.Empty; }
        }

        /// <summary>The text as shown: {name=default} templates filled from SetVar.</summary>
        public string parsedText
        {
            get { return _templateVars == null ? _text : ParseTemplate(_text); }
        }

        public TextFormat textFormat
        {
            get { return _textFormat; }
            set { _textFormat = value; }
        }

        public Color color
        {
            get { return _textFormat.color; }
            set { _textFormat.color = value; }
        }

        public AlignType align
        {
            get { return _textFormat.align; }
            set { _textFormat.align = value; }
        }

        /// <summary>A rough measure: one font size per character, half for ASCII.</summary>
        public float textWidth
        {
            get
            {
                float w = 0;
                foreach (char c in parsedText)
                    w += c < 128 ? _textFormat.size / 2f : _textFormat.size;
                return w;
            }
        }

        public float textHeight
        {
            // Always the height of one line, even when the text has line breaks. FairyGUI measures
            // the lines as laid out.
            get { return string.IsNullOrEmpty(_text) ? 0 : _textFormat.size + _textFormat.lineSpacing; }
        }

        public GTextField SetVar(string name, string value)
        {
            if (_templateVars == null)
                _templateVars = new Dictionary<string, string>();
            _templateVars[name] = value;
            return this;
        }

        /// <summary>
        /// Empty because parsedText fills in the variables on every read. In FairyGUI, SetVar
        /// changes what is shown only after FlushVars is called.
        /// </summary>
        public void FlushVars()
        {
        }

        private string ParseTemplate(string template)
        {
            StringBuilder sb = new StringBuilder();
            int pos = 0;
            while (pos < template.Length)
            {
                int open = template.IndexOf('{', pos);
                int close = open >= 0 ? template.IndexOf('}', open) : -1;
                if (open < 0 || close < 0)
                {
                    sb.Append(template, pos, template.Length - pos);
                    break;
                }
                sb.Append(template, pos, open - pos);
                string tag = template.Substring(open + 1, close - open - 1);
                int eq = tag.IndexOf('=');
                string key = eq >= 0 ? tag.Substring(0, eq) : tag;
                string value;
                if (_templateVars.TryGetValue(key, out value))
                    sb.Append(value);
                else if (eq >= 0)
                    sb.Append(tag, eq + 1, tag.Length - eq - 1);
                pos = close + 1;
            }
            return sb.ToString();
        }
    }
}
