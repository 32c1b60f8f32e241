/*
 * Loads localized strings from JSON text assets in the gamedatas bundle into a lazily created
 * singleton and serves them by string ID. Init picks a language from the system setting when the
 * stored one is -1, then GetLanguageInfo rebuilds the text table from LanguageText and three chat
 * files. While doing so it also fills GameDataManager.m_ChatManDic with chat ID to RoleID. Lookups
 * log an error on a missing ID and fall back to the ID itself or "1", so GetLanguageInfo has to
 * run before lookups return real text.
 */
using UnityEngine;
using System.Collections.Generic;



public class LanguageManager
{

	private static LanguageManager m_Instance;

	/// <summary>
	/// Maps ID to the text for the current language; chat entries also carry face type and shake
	/// values.
	/// </summary>
	private Dictionary<string,TextsData> m_TextDic = new Dictionary<string, TextsData>(); 
	private Dictionary<string,string> m_SpriteDic = new Dictionary<string, string>(); 

	/// <summary>
	/// Created on first access with no locking.
	/// </summary>
	public static LanguageManager Instance
	{
		get {
			if (m_Instance == null) {
				m_Instance = new LanguageManager ();
			}
			return m_Instance;
		}
	}


	public void Init()
	{
		if (GameDataManager.Language == -1) {
			GameDataManager.Language = GetNowLanguage ();
		}

		GetLanguageInfo ();
	}

	/// <summary>
	/// Clearing first lets this run again after GameDataManager.Language changes; the shared chat
	/// role table is cleared too so it stays in step with m_TextDic.
	/// </summary>
	public void GetLanguageInfo()
	{
		m_SpriteDic.Clear ();
		m_TextDic.Clear ();
		GameDataManager.m_ChatManDic.Clear();

		TextAsset texasset = AssetBundleManager.Instance.LoadAsset<TextAsset> (AssetBundleNames.gamedatas, "LanguageText");

		LanguageData data = JsonUtility.FromJson<LanguageData> (texasset.text);

		for (int i = 0; i < data.LanguageText.Length; i++) {
			
			string str = string.Empty;

			// Case 2 reads En just like the default branch, so any language code not listed falls
			// back to the En column.
			switch (GameDataManager.Language) {
			case GameLanguageType.CN:
				str = data.LanguageText [i].Ch;
				break;
			case 2:
				str = data.LanguageText [i].En;
				break;
			case GameLanguageType.JP:
				str = data.LanguageText [i].Ja;
				break;
			default:
				str = data.LanguageText [i].En;
				break;
			}

			TextsData tData = new TextsData ();
			tData.text = str;

			// Indexer assignment lets a later row with the same ID overwrite an earlier one
			// without error.
			m_TextDic [data.LanguageText [i].ID] = tData;

		}

			// Chat files are read after LanguageText, so a chat ID already used there is reported
			// as a duplicate in AnalysisData and that chat row is skipped.
			texasset = AssetBundleManager.Instance.LoadAsset<TextAsset> (AssetBundleNames.gamedatas, "ChatsText");

			ChatsData cdata = JsonUtility.FromJson<ChatsData> (texasset.text);
			AnalysisData (cdata.ChatsText);

			texasset = AssetBundleManager.Instance.LoadAsset<TextAsset> (AssetBundleNames.gamedatas, "ChatsText2");
			cdata = JsonUtility.FromJson<ChatsData> (texasset.text);
			AnalysisData (cdata.ChatsText2);


			texasset = AssetBundleManager.Instance.LoadAsset<TextAsset> (AssetBundleNames.gamedatas, "ChatsText3");
			cdata = JsonUtility.FromJson<ChatsData> (texasset.text);
			AnalysisData (cdata.ChatsText3);
	}

	/// <summary>
	/// Adds each chat row with a non-empty ID to m_TextDic with its face type and shake, and
	/// records its RoleID; rows with an empty ID are ignored.
	/// </summary>
	private void AnalysisData(ChatText[] ChatsText)
	{

		for (int i = 0; i < ChatsText.Length; i++) {


			string str = string.Empty;

			switch (GameDataManager.Language) {
			case GameLanguageType.CN:
				str = ChatsText [i].Ch;
				break;
			case 2:
				str = ChatsText [i].En;
				break;
			case GameLanguageType.JP:
				str = ChatsText [i].Ja;
				break;
			default:
				str = ChatsText [i].En;
				break;
			}

			if (ChatsText [i].ID.Length > 0) {
				TextsData tData = new TextsData ();
				tData.text = str;
				tData.faceType = ChatsText [i].FaceType;
				tData.Shake = ChatsText [i].Shake;
				// Add throws on a duplicate key; the catch logs the ID and continues, so the
				// duplicate row never reaches m_ChatManDic and the first row keeps both entries.
				try
				{
					m_TextDic.Add(ChatsText[i].ID.ToString(), tData);
				}
				catch
				{
					Debug.LogError("------------>有相同的ID:  "+ChatsText[i].ID);
					continue;
				}
				GameDataManager.m_ChatManDic.Add(ChatsText [i].ID,ChatsText [i].RoleID);
			}
		}
	}

	public string GetChatRoleFaceType(string id)
	{
		TextsData mTextData;
		if(!m_TextDic.TryGetValue(id,out mTextData))
		{
			Debug.LogError("====Not ChatID====");
		}
		
		// TryGetValue leaves mTextData null on a miss, so an unknown ID yields "1".
		if(mTextData == null)
		{
			return "1";
		}
		else
		{
			return mTextData.faceType;
		}
	}

	public string GetChatShakeType(string id)
	{
		TextsData mTextData;
		if(!m_TextDic.TryGetValue(id,out mTextData))
		{
			Debug.LogError("====Not ChatID====");
		}
		
		if(mTextData == null)
		{
			return "1";
		}
		else
		{
			return mTextData.Shake;
		}
	}

	public string GetText1(string id)
	{
		TextsData mTextData;
		if(!m_TextDic.TryGetValue(id,out mTextData))
		{
			Debug.LogError(string.Format("ID = {0} Language Not Found",id));
		}

		// On a miss the ID itself is returned, so GetText("SYS1021") shows "SYS1021" when that key
		// is absent.
		if(mTextData == null)
		{
			return id;
		}
		else
		{
			return mTextData.text;
		}
	}

	/// <summary>
	/// Int IDs are converted with ToString, so 1021 looks up the key "1021".
	/// </summary>
	public string GetText1(int id)
	{
		return Instance.GetText1 (id.ToString());
	}

	public static string GetText(string id)
	{
		return Instance.GetText1 (id);
	}

	public static string GetText(int id)
	{
		return Instance.GetText1 (id);
	}

	public Sprite GetSpriteText(string id)
	{
		string path = null;
		if (!m_SpriteDic.TryGetValue (id, out path)) {
			Debug.LogError(string.Format("ID = {0} Language Not Found",id));
		}

		Sprite sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.textures, path);

		return sprite;

	}

	public int GetNowLanguage()
	{
		int num = 0;

		// All three Chinese variants share CN; English and every other system language map to 2.
		switch (Application.systemLanguage) {
		case SystemLanguage.Chinese:
		case SystemLanguage.ChineseSimplified:
		case SystemLanguage.ChineseTraditional:
			num = GameLanguageType.CN;
			break;
		case SystemLanguage.English:
			num = 2;
			break;
		case SystemLanguage.Japanese:
			num = GameLanguageType.JP;
			break;

		default:
			num = 2;
			break;

		}

		return num;
	}

}

[System.Serializable]
public class TextsData
{
	public string text = string.Empty;  
	public string faceType = "1";
	public string Shake = string.Empty;  
}


[System.Serializable]
public class LanguageData
{
	public LanguageModel[] LanguageText;

}

[System.Serializable]
public class ChatsData
{
	public ChatText[] ChatsText;
	public ChatText[] ChatsText2;
	public ChatText[] ChatsText3;

}

[System.Serializable]
public class LanguageModel
{
	public string ID;

	public string Ch;

	public string En;

	public string Ge;

	public string Ru;

	public string Fr;

	public string Ja;

	public string Rok;

}

[System.Serializable]
public class ChatText
{
	public string ID;

	public string Ch;

	public string En;

	public string Ge;

	public string Ru;

	public string Fr;

	public string Ja;

	public string Rok;

	public string RoleID;

	public string Des;

	public string FaceType;

	public string Shake = string.Empty;

}
