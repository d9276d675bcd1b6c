/*
 * Asset holding one string per language. localizedText returns the first entry that matches the
 * current language, otherwise the first entry, with each <n> turned into a line break.
 */
using UnityEngine;

using ZenraNia;

[CreateAssetMenu(fileName = "NewLocalizedText.asset", menuName = "Create Localized Text")]
public class LocalizedTextCollection : ScriptableObject
{
	[System.Serializable]
	public class LocalizationText
	{
		public SupportedLanguage	language;
		public string				text;
	}

	public LocalizationText[]		localizations;

	public string localizedText
	{
		get
		{
			for (int i = 0; i < localizations.Length; i++)
			{
				if (localizations[i].language == GameManager.instance.languageKit.GetLanguage())
				return localizations[i].text.Replace("<n>","\n");
			}

			Debug.Log("<color=yellow>Localized Text Not Found</color>");
			
			return localizations[0].text.Replace("<n>","\n");
		}

		// Assignments are accepted and discarded.
		private set{}
	}
}
