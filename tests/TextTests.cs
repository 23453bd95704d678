/*
 * Checks that the language setting picks the caption column and the label fonts, and that
 * constants are read by their declared type. StartWithTestRows copies the data folder beside the
 * tests into the test's own data path, appends rows to two table files there and points
 * GAME_ASSET_SERVER at the copy before starting, so the files it copied from stay as they were.
 * The test caption holds each column's own name, so the text GetCaption returns names the column
 * it read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class TextTests
{
    /// <summary>
    /// Twelve entries, matching the twelve buttons the language popup shows.
    /// </summary>
    static readonly Dictionary<SystemLanguage, string> Columns = new Dictionary<SystemLanguage, string>
    {
        { SystemLanguage.English, "english" }, { SystemLanguage.Korean, "korean" }, { SystemLanguage.Portuguese, "portuguese" },
        { SystemLanguage.Spanish, "spanish" }, { SystemLanguage.German, "german" }, { SystemLanguage.French, "french" },
        { SystemLanguage.Russian, "russian" }, { SystemLanguage.ChineseSimplified, "ch_simplified" },
        { SystemLanguage.ChineseTraditional, "ch_traditional" }, { SystemLanguage.Indonesian, "indonesian" },
        { SystemLanguage.Vietnamese, "vietnamese" }, { SystemLanguage.Thai, "thai" },
    };

    /// <summary>
    /// Starts the game from a copy of the asset server with extra rows: caption "t_lang" whose text
    /// is its column's name (then a repeat of the id), and constants of each type, on a French device.
    /// </summary>
    static void StartWithTestRows()
    {
        TestGame.Reset();
        Application.systemLanguage = SystemLanguage.French;
        string server = Path.Combine(TestGame.DataPath, "server");
        Directory.CreateDirectory(server);
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
            File.Copy(file, Path.Combine(server, Path.GetFileName(file)));
        JObject row = new JObject { ["caption_id"] = "t_lang" };
        foreach (string column in Columns.Values)
            row[column] = column;
        // The repeat has the same id but other English text; the English check still gets
        // "english", so the first row with an id is the one read.
        JObject repeat = (JObject)row.DeepClone();
        repeat["english"] = "repeat";
        AddRows(server, "DT_Caption_xlsx.json", "caption_list", row, repeat);
        // start_gold is appended with 99, yet the constants test reads 1000, so this row does not
        // replace the table's own start_gold row.
        AddRows(server, "DT_NB_Datas_xlsx.json", "constraint_list",
            JObject.FromObject(new { constraint_name = "t_float", value_type = "TYPE_FLOAT", const_value = "2.5" }),
            JObject.FromObject(new { constraint_name = "t_text", value_type = "TYPE_STRING", const_value = "hello" }),
            JObject.FromObject(new { constraint_name = "start_gold", value_type = "TYPE_INT", const_value = "99" }));
        Environment.SetEnvironmentVariable("GAME_ASSET_SERVER", server);
        Assert.True(GameHost.StartGame());
    }

    static void AddRows(string server, string file, string list, params JObject[] rows)
    {
        string path = Path.Combine(server, file);
        // The table is parsed, its named list extended and the whole file written back; the cast
        // throws if that list is not a JSON array.
        JObject table = JObject.Parse(File.ReadAllText(path));
        foreach (JObject row in rows)
            ((JArray)table[list]).Add(row);
        File.WriteAllText(path, table.ToString());
    }

    static Grid_Language Button(GameObject list, SystemLanguage language)
    {
        // Single throws unless exactly one button in the popup carries the language.
        return list.GetComponentsInChildren<Grid_Language>().Single(b => b.m_Language == language);
    }

    [Fact]
    public void ChoosingALanguageRelabelsTheGame()
    {
        TestGame.StartToMain();
        NJUtil.SendGameEvent(GameEventType.View_UI, null, PrefabName.Lobby_Popup_Language);
        GameObject list = UIController.GetUIObject(PrefabName.Lobby_Popup_Language);
        Assert.Equal(12, list.GetComponentsInChildren<Grid_Language>().Length);
        Assert.Equal("한국어", Button(list, SystemLanguage.Korean).Label_Language.text);
        Assert.Equal("English", Button(list, SystemLanguage.English).Label_Language.text);
        Assert.True(Button(list, SystemLanguage.English).img_Select.activeSelf);
        UILabel cityName = Panel_UI.inst.Label_CityName;
        Assert.Equal("Downtown", cityName.text);

        // After the Korean button and one frame, labels already shown and labels of popups opened
        // later both carry Korean text, and the city label takes the Korean title font.
        Button(list, SystemLanguage.Korean).OnClickButton();
        Host.Frame();

        Assert.Equal(SystemLanguage.Korean, NJUtil.GetCurrentLanguage());
        Assert.Equal("시내", cityName.text);
        Assert.Same(Resources.Load<Font>("Font/KR/Title"), cityName.trueTypeFont);
        Assert.Equal(new[] { SystemLanguage.Korean },
            list.GetComponentsInChildren<Grid_Language>().Where(b => b.img_Select.activeSelf).Select(b => b.m_Language));
        Assert.Equal("탭해서 시작", Panel_UI.inst.Label_Tap.text);
        NJUtil.SendGameEvent(GameEventType.View_Welcome);
        Host.Frame();
        Lobby_Popup_Welcome welcome = UIController.GetUIObject(PrefabName.Lobby_Popup_Welcome).GetComponent<Lobby_Popup_Welcome>();
        Assert.Equal("확인", welcome.Label_ButtonOK.text);
        Assert.Equal("돌아오신 것을 환영해요!", welcome.Label_Title.text);

        // The font check follows the click with no frame between, and French takes the EN title
        // font.
        Button(list, SystemLanguage.French).OnClickButton();
        Assert.Same(Resources.Load<Font>("Font/EN/Title"), cityName.trueTypeFont);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void CaptionsFollowTheLanguageColumn()
    {
        StartWithTestRows();
        TableManager tables = TableManager.Instance;
        // No choice yet: the new player's system language.
        Assert.Equal("french", tables.GetCaption("t_lang"));
        foreach (var pair in Columns)
        {
            NJUtil.SetCurrentLanguage(pair.Key);
            Assert.Equal(pair.Value, tables.GetCaption("t_lang"));
        }
        // An id with no row comes back as the id itself.
        Assert.Equal("no_such_id", tables.GetCaption("no_such_id"));
        NJUtil.SetCurrentLanguage(SystemLanguage.Unknown);
        // Unknown has no column, so the English text is used.
        Assert.Equal("english", tables.GetCaption("t_lang"));
    }

    [Fact]
    public void ConstantsAnswerByTypeOrDefault()
    {
        StartWithTestRows();
        TableManager tables = TableManager.Instance;
        int i = 0;
        float f = 0;
        string s = null;
        // Each read takes a ref of the wanted type and a default, and a row matching both name and
        // type fills the ref.
        tables.GetConstraints("start_gold", ref i, -1);
        tables.GetConstraints("t_float", ref f, -1);
        tables.GetConstraints("t_text", ref s, "none");
        Assert.Equal((1000, 2.5f, "hello"), (i, f, s));
        Assert.Equal(1000, TestGame.Player.coin);

        // The same names read into another type leave the default, for example the text constant
        // read into an int gives -1.
        tables.GetConstraints("t_text", ref i, -1);
        tables.GetConstraints("start_gold", ref f, -1);
        tables.GetConstraints("t_float", ref s, "none");
        Assert.Equal((-1, -1f, "none"), (i, f, s));

        tables.GetConstraints("missing", ref i, -2);
        tables.GetConstraints("missing", ref f, -2);
        tables.GetConstraints("missing", ref s, "missing");
        Assert.Equal((-2, -2f, "missing"), (i, f, s));
    }
}
