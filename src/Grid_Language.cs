/*
 * Shows one selectable language entry and switches the game's language when tapped. SetInfo stores
 * the language, and SetUI marks the entry if it is the current language and writes its caption.
 * OnClickButton swaps the title font on loaded labels, stores the language and broadcasts
 * ChangeLanguage.
 */
using UnityEngine;

public class Grid_Language : MonoBehaviour
{
    public SystemLanguage m_Language;
    public UILabel Label_Language;
    public GameObject img_Select;

    public void SetInfo(SystemLanguage _Language)
    {
        m_Language = _Language;
    }

    public void SetUI()
    {
        if(m_Language == DataManager.GetData.commonInfo.m_LangType)
        {
            img_Select.SetActive(true);
        }

        // Each language maps to its own caption key; the numbering follows the caption table, not
        // the case order, e.g. Portuguese uses 004 and ChineseSimplified 005. Languages outside
        // these cases leave the label as it was.
        switch(m_Language)
        {
            case SystemLanguage.Korean:
                NJUtil.SetText(ref Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_001"));
                break;
            case SystemLanguage.English:
                NJUtil.SetText(ref Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_002"));
                break;
            case SystemLanguage.Spanish:
                NJUtil.SetText(ref Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_003"));
                break;
            case SystemLanguage.ChineseSimplified:
                NJUtil.SetText(ref Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_005"));
                break;
            case SystemLanguage.Portuguese:
                NJUtil.SetText(ref Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_004"));
                break;
            case SystemLanguage.Indonesian:
                NJUtil.SetText(ref Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_006"));
                break;
            case SystemLanguage.Russian:
                NJUtil.SetText(ref Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_007"));
                break;
            case SystemLanguage.German:
                NJUtil.SetText(ref Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_008"));
                break;
            case SystemLanguage.Vietnamese:
                NJUtil.SetText(ref Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_009"));
                break;
            case SystemLanguage.French:
                NJUtil.SetText(ref Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_010"));
                break;
            case SystemLanguage.Thai:
                NJUtil.SetText(ref Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_011"));
                break;
            case SystemLanguage.ChineseTraditional:
                NJUtil.SetText(ref Label_Language, MonoSingleton<TableManager>.Instance.GetCaption("cp_language_012"));
                break;
        }
    }

    public void OnClickButton()
    {
        NJUtil.SendGameEvent(GameEventType.PlaySound, null, "btn_ok");

        // The selection mark is shown at once, before the language is stored or announced.
        img_Select.SetActive(true);
        // Korean gets the KR title font and every other language the EN one.
        if (m_Language == SystemLanguage.Korean)
        {
            Font font = Resources.Load<Font>("Font/KR/Title");
            // FindObjectsOfType returns only active loaded objects, so labels that are inactive at
            // this moment keep their old font.
            UILabel[] tLabels = FindObjectsOfType<UILabel>();
            foreach (UILabel label in tLabels)
            {
                label.trueTypeFont = font;
            }
        }
        else
        {
            Font font = Resources.Load<Font>("Font/EN/Title");
            UILabel[] tLabels = FindObjectsOfType<UILabel>();
            foreach (UILabel label in tLabels)
            {
                label.trueTypeFont = font;
            }
        }
        // Fonts are swapped before the language is stored and ChangeLanguage goes out, so labels
        // that listeners rewrite already carry the new font.
        NJUtil.SetCurrentLanguage(m_Language);
        NJUtil.SendGameEvent(GameEventType.ChangeLanguage, null);
    }
}
