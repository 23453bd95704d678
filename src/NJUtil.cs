using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

/// <summary>
/// Static helpers for raising game events, typed PlayerPrefs access, screen sizing and string
/// encryption. Several methods read GameManager.Instance or DataManager.GetData without a null
/// check and assume they exist.
/// </summary>
public static class NJUtil
{
    //게임 이벤트 보내주는 함수들
    public static bool SendGameEvent(GameEventType in_geType, Action in_Callback, params System.Object[] in_objectArray)
    {
        GameEvent event_obj = new GameEvent(in_geType, true);
        event_obj.Callback = in_Callback;
        // Passing a lone null as the payload binds it as the array itself, and
        // in_objectArray.Length then throws.
        for(int i = 0; i < in_objectArray.Length; i++)
            event_obj.Write(in_objectArray[i]);
        
        return GameEventSubject.Subject(event_obj);
    }
    public static bool SendGameEvent_List_Template<T>(GameEventType in_geType, List<T> in_list)
    {
        GameEvent event_obj = new GameEvent(in_geType, true);
        // The count goes first so a reader knows how many items follow. An empty list still sends
        // one value, 0.
        event_obj.Write(in_list.Count);

        for (int i = 0; i < in_list.Count; i++)
            event_obj.Write(in_list[i]);

        return GameEventSubject.Subject(event_obj);
    }

    public static bool SendGameEvent_List(GameEventType in_geType, string in_strClassName, string in_strNameMethod_Log, List<Action> in_Callback_List, params System.Object[] in_objectArray)
    {
        GameEvent event_obj = new GameEvent(in_geType, true);
        event_obj.Callback_List = in_Callback_List;
        for (int i = 0; i < in_objectArray.Length; i++)
            event_obj.Write(in_objectArray[i]);

        return GameEventSubject.Subject(event_obj);
    }

    public static bool SendGameEvent_Load(GameEventType in_geType)
    {
        return GameEventSubject.Subject(new GameEvent(in_geType, false), true);
    }
    /// <summary>
    /// A call with only a type and a callback resolves here rather than to the params overload,
    /// because this one applies without expanding params. No payload is written.
    /// </summary>
    public static bool SendGameEvent(GameEventType in_geType, Action in_Callback = null)
    {
        return GameEventSubject.Subject(new GameEvent(in_geType, in_Callback, false));
    }
	public static bool SendGameEvent_NEW(GameEventType in_geType, params System.Object[] in_objectArray)
    {
		GameEvent event_obj = new GameEvent(in_geType, true);
		for (int i = 0; i < in_objectArray.Length; i++)
			event_obj.Write(in_objectArray[i]);
		return GameEventSubject.Subject(event_obj);
    }
    public static bool SendGameEvent_Class<T>(GameEventType in_geType, T in_object, params System.Object[] in_objectArray)
    {
        GameEvent event_obj = new GameEvent(in_geType, true);
        // The class object is written before the extra values, so readers take it first.
        event_obj.WriteClass(in_object);
        for (int i = 0; i < in_objectArray.Length; i++)
            event_obj.Write(in_objectArray[i]);

        return GameEventSubject.Subject(event_obj);
    }
    public static bool SendGameEvent_Class_List<T>(GameEventType in_geType, List<Action> in_Callback_List, T in_object)
    {
        GameEvent event_obj = new GameEvent(in_geType, true);
        event_obj.Callback_List = in_Callback_List;
        event_obj.WriteClass(in_object);

        return GameEventSubject.Subject(event_obj);
    }
    public static bool SendGameEvent_GameObject(GameEventType in_geType, GameObject in_GameObject, params System.Object[] in_objectArray)
    {
        GameEvent event_obj = new GameEvent(in_geType, true);
        event_obj.sender = in_GameObject;
        for (int i = 0; i < in_objectArray.Length; i++)
            event_obj.Write(in_objectArray[i]);

        return GameEventSubject.Subject(event_obj);
    }

    public static bool PlayerPrefs_HasKey(PlayerPrefsKey _key)
    {
        // Keys are the enum member names, so renaming a member orphans any value already saved
        // under the old name.
        return PlayerPrefs.HasKey(_key.ToString());
    }

    public static void PlayerPrefs_Set(PlayerPrefsKey _key, object _value)
    {
        // float and double are stored as float, strings as string, and anything else goes through
        // Convert.ToInt32, so true becomes 1 and false 0. A null value throws on GetType, and a
        // long outside int range throws OverflowException.
        if ( _value.GetType() == typeof(float) || _value.GetType() == typeof(double))
            PlayerPrefs.SetFloat(_key.ToString(), Convert.ToSingle(_value));
        else if (_value.GetType() == typeof(string))
            PlayerPrefs.SetString(_key.ToString(), Convert.ToString(_value));
        else
            PlayerPrefs.SetInt(_key.ToString(), Convert.ToInt32(_value));
    }
    public static bool PlayerPrefs_Get(PlayerPrefsKey _key, bool defaultValue)
    {
        if (PlayerPrefs.HasKey(_key.ToString()))
            return (PlayerPrefs.GetInt(_key.ToString()) == 0) ? false : true;

        // A missing key is written with the default, so later reads find the key and return the
        // stored value.
        PlayerPrefs_Set(_key, defaultValue);
        return defaultValue;
    }
    public static int PlayerPrefs_Get(PlayerPrefsKey _key, int defaultValue)
    {
        if (PlayerPrefs.HasKey(_key.ToString()))
            return PlayerPrefs.GetInt(_key.ToString());

        PlayerPrefs_Set(_key, defaultValue);
        return defaultValue;
    }

    public static float PlayerPrefs_Get(PlayerPrefsKey _key, float defaultValue)
    {
        if (PlayerPrefs.HasKey(_key.ToString()))
            return PlayerPrefs.GetFloat(_key.ToString());

        PlayerPrefs_Set(_key, defaultValue);
        return defaultValue;
    }

    public static string PlayerPrefs_Get(PlayerPrefsKey _key, string defaultValue)
    {
        if (PlayerPrefs.HasKey(_key.ToString()))
            return PlayerPrefs.GetString(_key.ToString());

        PlayerPrefs_Set(_key, defaultValue);
        return defaultValue;
    }

    public static string GetPrefab_Path(PrefabName _prefab)
    {
        // The path is built from the enum member name, so renaming a PrefabName member changes the
        // load path.
        return string.Format("Prefabs/{0}", _prefab.ToString());
    }
    public static Vector3 GetPosLocal(Transform in_Target)
    {
        if (in_Target == null)
            return Vector3.zero;

        // Walks up to the root adding each ancestor's local position, scaled by every ancestor
        // except the root, and rotations are not applied. For a child at (10,0,0) under a parent
        // with scale 2 at (5,0,0), under a root at (100,0,0), x is 10*2+5+100 = 125.
        Vector3 pos = in_Target.localPosition;

        for (; in_Target.parent != null; )
        {
			in_Target = in_Target.parent.transform;

			if (in_Target.parent != null)
            {
                pos.x = pos.x * in_Target.localScale.x;
                pos.y = pos.y * in_Target.localScale.y;
                pos.z = pos.z * in_Target.localScale.z;
            }

            pos += in_Target.localPosition;
        }

        return pos;
    }
    public static Vector3 GetPosWorld(Transform in_Tartget)
    {
        // A null target throws here.
        Vector3 pos = in_Tartget.position;

        // Climbs while the world position is exactly zero and returns the first non-zero one, or
        // the root's position, which may itself be zero.
        for(; in_Tartget.parent != null && Vector3.zero == in_Tartget.position; )
        {	
			in_Tartget = in_Tartget.parent.transform;
            pos = in_Tartget.position;
        }

        return pos;
    }

    public static float GetScreenHeight()
    {
        float m_ScrennHeight = 0;

        if (GameManager.Instance == null)
        {
            // Without GameManager the height comes from the camera aspect. Only the first bound is
            // inclusive: aspect 1.34 gives 960, but aspect exactly 2.0 gives 622 rather than 640.
            // 1920x1080 (about 1.778) gives 720, and anything from 2.17 up also falls back to 720.
            if (UICamera.mainCamera.aspect <= 1.34f)/* 4v3 */ m_ScrennHeight = 960;
            else if (UICamera.mainCamera.aspect <= 1.6f)/* 16v10 */ m_ScrennHeight = 800;
            else if (UICamera.mainCamera.aspect <= 1.78f)/* 16v9 */ m_ScrennHeight = 720;
            else if (UICamera.mainCamera.aspect < 2f)/* 18v9 */ m_ScrennHeight = 640;
            else if (UICamera.mainCamera.aspect < 2.06f)/* 18.5v9 */ m_ScrennHeight = 622;
            else if (UICamera.mainCamera.aspect < 2.17f)/* 19.5v9*/ m_ScrennHeight = 590;
            else m_ScrennHeight = 720;
        }
        else
        {
            // A resolution not listed here leaves the height at 0.
            switch (GameManager.Instance.currentResolution)
            {
                case ResolutionType.resolution_16v9: m_ScrennHeight = 720; break;
                case ResolutionType.resolution_4v3: m_ScrennHeight = 960; break;
                case ResolutionType.resolution_16v10: m_ScrennHeight = 800; break;
                case ResolutionType.resolution_18v9: m_ScrennHeight = 640; break;
                case ResolutionType.resolution_18_5v9: m_ScrennHeight = 622; break;
                case ResolutionType.resolution_19_5v9: m_ScrennHeight = 590; break;
            }
        }
        return m_ScrennHeight;
    }

    public static void Resize4vs3(Transform _transform)
    {
        if (GameManager.Instance.currentResolution == ResolutionType.resolution_4v3)
        {
            foreach(UIAnchor anchor in _transform.GetComponentsInChildren<UIAnchor>(true))
            {
                Transform anchorObject = anchor.transform;
                // The scale is set, not multiplied, so calling this again does not shrink anchors
                // further. Inactive children are included.
                anchorObject.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            }
        }
    }

    public static void SetCurrentLanguage(SystemLanguage _Lang)
    {
        DataManager.GetData.commonInfo.m_LangType = _Lang;

        // Stored as the enum's int value. GetCurrentLanguage prefers this stored value over
        // commonInfo.
        PlayerPrefs.SetInt("Language", (int)_Lang);
    }
    public static SystemLanguage GetCurrentLanguage()
    {

        if (PlayerPrefs.HasKey("Language"))
        {
            return (SystemLanguage)PlayerPrefs.GetInt("Language");
        }
        else
            return DataManager.GetData.commonInfo.m_LangType;
    }

    public static SystemLanguage GetCaptionLanguage()
    {
        SystemLanguage m_Language = SystemLanguage.Unknown;
        var currentLang = NJUtil.GetCurrentLanguage();
        switch (currentLang)
        {
            // Listed languages are used as they are, and any other falls back to English.
            case SystemLanguage.Spanish:
            case SystemLanguage.Thai:
            case SystemLanguage.Vietnamese:
            case SystemLanguage.ChineseSimplified:
            case SystemLanguage.ChineseTraditional:
            case SystemLanguage.Korean:
            case SystemLanguage.Portuguese:
            case SystemLanguage.French:
            case SystemLanguage.German:
            case SystemLanguage.Russian:
            case SystemLanguage.Indonesian:
            case SystemLanguage.English:
				m_Language = currentLang;
                break;
            default:
                m_Language = SystemLanguage.English;
                break;
        }
        return m_Language;
    }
    
    /// <summary>
    /// Encrypts UTF-16 text with Rijndael under a key and IV derived from Password, and returns
    /// Base64. DecryptString must derive them the same way and in the same order, 32 key bytes then
    /// 16 IV bytes, because successive GetBytes calls continue the derived stream. The salt is the
    /// password length in ASCII digits, so a 12-character password gives "12". With the default
    /// 16-byte block and PKCS7 padding, "abc" (6 bytes) becomes one block, 24 Base64 characters. An
    /// 8-character string (16 bytes) gains a full padding block, giving 32 bytes and 44 characters.
    /// A null InputText throws.
    /// </summary>
    public static string EncryptString(string InputText, string Password)
    {
        // We are now going to create an instance of the 
        // Rihndael class.
        RijndaelManaged RijndaelCipher = new RijndaelManaged();

        // First we need to turn the input string into a byte array.
        byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(InputText);

        // Then, we need to turn the password into Key and IV 
        // We are using salt to make it harder to guess our key
        // using a dictionary attack.
        byte[] Salt = System.Text.Encoding.ASCII.GetBytes(Password.Length.ToString());

        // The (Secret Key) will be generated from the specified 
        // password and Salt.
        PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);

        // Create a encryptor from the existing SecretKey bytes.
        // We use 32 bytes for the secret key
        // (the default Rijndael key length is 256bit = 32bytes) and
        // then 16 bytes for the IV (initialization vector),
        // (the default Rijndael IV length is 128bit = 16bytes)
        ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

        // Create a MemoryStream that is going to hold the encrypted bytes 
        MemoryStream memoryStream = new MemoryStream();

        // Create a CryptoStream through which we are going to be processing our data. 
        // CryptoStreamMode.Write means that we are going to be writing data 
        // to the stream and the output will be written in the MemoryStream
        // we have provided. (always use write mode for encryption)
        CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);

        // Start the encryption process.
        cryptoStream.Write(PlainText, 0, PlainText.Length);

        // Finish encrypting.
        cryptoStream.FlushFinalBlock();

        // Convert our encrypted data from a memoryStream into a byte array.
        byte[] CipherBytes = memoryStream.ToArray();

        // Close both streams.
        memoryStream.Close();
        cryptoStream.Close();

        // Convert encrypted data into a base64-encoded string.
        // A common mistake would be to use an Encoding class for that.
        // It does not work, because not all byte values can be
        // represented by characters. We are going to be using Base64 encoding. 
        // That is designed exactly for what we are trying to do.
        string EncryptedData = Convert.ToBase64String(CipherBytes);

        // Return encrypted string.
        return EncryptedData;

    }
    /// <summary>
    /// Reverses EncryptString with the same password. Input that is not Base64 throws
    /// FormatException. The bytes are read back as UTF-16, matching the encoding EncryptString
    /// used.
    /// </summary>
    public static string DecryptString(string InputText, string Password)
    {
        // We are now going to create an instance of the 
        // Rihndael class.
        RijndaelManaged RijndaelCipher = new RijndaelManaged();

        // First we need to turn the input string into a byte array.
        // We presume that Base64 encoding was used
        byte[] EncryptedData = Convert.FromBase64String(InputText);

        // Then, we need to turn the password into Key and IV 
        // We are using salt to make it harder to guess our key
        // using a dictionary attack.
        byte[] Salt = System.Text.Encoding.ASCII.GetBytes(Password.Length.ToString());

        // The (Secret Key) will be generated from the specified 
        // password and Salt.
        PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);

        // Create a decryptor from the existing SecretKey bytes.
        ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(32), SecretKey.GetBytes(16));

        // Create a MemoryStream that is going to hold the encrypted bytes 
        MemoryStream memoryStream = new MemoryStream(EncryptedData);

        // Create a CryptoStream. (always use Read mode for decryption).
        CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);

        // Since at this point we don't know what the size of decrypted data
        // will be, allocate the buffer long enough to hold EncryptedData;
        // DecryptedData is never longer than EncryptedData.
        byte[] PlainText = new byte[EncryptedData.Length];

        // Start decrypting. One Read may return only part of the data on .NET, so read to the end.
        int DecryptedCount = cryptoStream.ReadAtLeast(PlainText, PlainText.Length, false);

        memoryStream.Close();
        cryptoStream.Close();

        // Convert decrypted data into a string. 
        // Let us assume that the original data was Unicode (UTF-16) encoded.
        string DecryptedData = System.Text.Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);

        // Return decrypted string.   
        return DecryptedData;
    }

    public static string GetAchievementCode(this TableContext_Achievement.Achievement_Node data)
    {
        return data.android_code;
    }
    /// <summary>
    /// Platforms other than Android and iOS, such as the editor, get android_id.
    /// </summary>
    public static string GetINAPPCode(this TableContext_Shop.InAPP_Node data)
    {
        if (Application.platform == RuntimePlatform.Android)
            return data.android_id;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
            return data.ios_id;

        return data.android_id;
    }
	

	public static void SetText(ref UILabel _label, string _text)
	{
		// GetComponentsInChildren includes the label itself and, with true, inactive children, so
		// every label in the hierarchy gets the same text.
		foreach (UILabel label in _label.GetComponentsInChildren<UILabel>(true))
		{
			label.text = _text;
		}
	}

    public static DateTime GetTime()
    {
        // This is UTC, so convert it before showing local times.
        DateTime kst = DateTime.UtcNow;

        return kst;
    }

    /// <summary>
    /// Unity's Component.CompareTag(string) is an instance method, so the inner call binds to it
    /// rather than recursing. This extension is chosen only when a TagNames value is passed.
    /// </summary>
    public static bool CompareTag(this Collider col, TagNames _tag)
    {
        return col.CompareTag(_tag.ToString());
    }

    public static string GetLevel()
    {
        return DataManager.GetData.commonInfo.GET_PlayerLevel();
    }
    public static string GetLevel(int _cityindex)
    {
        return MonoSingleton<TableManager>.Instance.GetCaption(DataManager.GetData.commonInfo.GetCityTable(_cityindex).city_name);
    }
}
