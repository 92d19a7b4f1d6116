/*
 * Detects blocked words in text with a character trie filled from the sensitive-word table at
 * Init. Each word is stored as a path of TrieNodes whose last node is marked as a word end. The
 * checks walk the trie from every start position in the text and stop at the first word end they
 * reach.
 */
using System.Collections.Generic;

public class TrieNode
{
    public Dictionary<char, TrieNode> Children { get; private set; }
    public bool IsEndOfWord { get; set; }

    public TrieNode()
    {
        Children = new Dictionary<char, TrieNode>();
        IsEndOfWord = false;
    }
}


public class SensitiveChecker : Singleton<SensitiveChecker>
{
    TrieNode root = null;
    public SensitiveChecker()
    {
        root = new TrieNode();
    }

    public override void Init()
    {
        var dbSensitive = Singleton<DaoManager>.Instance.GetDB(DBName.SensitiveDB);
        foreach (var item in dbSensitive)
        {
            AddSensitiveWord(item.ToString());
        }
    }

    public override void Dispose()
    {
    }
    // 添加敏感词到Trie树中
    public void AddSensitiveWord(string word)
    {
        TrieNode node = root;
        foreach (char c in word)
        {
            if (!node.Children.ContainsKey(c))
            {
                node.Children[c] = new TrieNode();
            }
            node = node.Children[c];
        }
        // An empty word marks only the root, which the checks never test, so it matches nothing.
        node.IsEndOfWord = true;
    }

    // 检查文本中是否包含敏感词
    public bool IsContainsSensitiveWord(string text, bool showTip = false)
    {
        // Tries each start position and stops at the first word end, so the shortest match wins:
        // with the words ab and abc, the text xabc matches ab at position 1. Empty text returns
        // false.
        for (int i = 0; i < text.Length; i++)
        {
            TrieNode node = root;
            for (int j = i; j < text.Length; j++)
            {
                if (node.Children.ContainsKey(text[j]))
                {
                    node = node.Children[text[j]];
                    if (node.IsEndOfWord)
                    {
                        if(showTip)
                            Singleton<ToolManager>.Instance.ShowTipLineByLanguageId("Tip_Sensitive_Word");
                        return true;
                    }
                }
                else
                {
                    break;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Masks only the first match found. string.Replace swaps every occurrence of that word for
    /// symbol, while other blocked words stay in the text; the flag tells whether any match was
    /// found.
    /// </summary>
    public (bool, string) IsContainsSensitiveWord(string text, string symbol)
    {
        for (int i = 0; i < text.Length; i++)
        {
            TrieNode node = root;
            int j = i;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            for (; j < text.Length; j++)
            {
                if (node.Children.ContainsKey(text[j]))
                {
                    node = node.Children[text[j]];
                    sb.Append(text[j]);
                    if (node.IsEndOfWord)
                    {
                        text = text.Replace(sb.ToString(), symbol);
                        return (true,text);
                    }
                }
                else
                {
                    break;
                }
            }
        }
        return (false,text);
    }
}
