/*
 * Keeps the current language as an index into a serialized array of supported languages, persisted
 * under the "Language" PlayerPrefs key. Awake restores a saved choice by matching enum names and
 * guesses from the device language only when nothing was saved. ToggleLanguage cycles the index,
 * saves it and notifies listeners.
 */
using UnityEngine;

namespace ZenraNia {

	public class LanguageKit : MonoBehaviour {
		public bool debugLanguageKit;
		public System.Action<SupportedLanguage> onLanguagePreferenceChanged;

		[SerializeField]
		private SupportedLanguage[] supportedLanguages = new SupportedLanguage[]{ SupportedLanguage.English, SupportedLanguage.Spanish, SupportedLanguage.Portuguese };
		/// <summary>
		/// Index into supportedLanguages. It starts at 0, so a saved name that matches no entry
		/// leaves the first entry selected.
		/// </summary>
		private int languageNum;
		private SupportedLanguage actualLanguage;

		/// <summary>
		/// Advances cyclically: with the default three entries, index 2 wraps to 0. The preference
		/// is written before any listener is invoked.
		/// </summary>
		public void ToggleLanguage() {
			languageNum++;
			if (languageNum >= supportedLanguages.Length) {
				languageNum = 0;
			}
			actualLanguage = supportedLanguages [languageNum];
			PlayerPrefs.SetString ("Language", actualLanguage.ToString ());
			if (onLanguagePreferenceChanged != null) {
				onLanguagePreferenceChanged (actualLanguage);
				// The listener dump is nested inside the null check, so it only runs when at least
				// one listener is subscribed.
				if (debugLanguageKit) {
					string log = "<color=green>Language Preference Event: Now is " + supportedLanguages [languageNum].ToString () + "</color>\n";
					log += "List of Delegates Listening:\n";
					for (int i = 0; i < onLanguagePreferenceChanged.GetInvocationList ().Length; i++) {
						log += " ---> " + onLanguagePreferenceChanged.GetInvocationList () [i].Target.ToString () + "\n";
					}
					log += "End of Delegates List";
					Debug.Log (log);
				}
			}
		}

		/// <summary>
		/// Reads through the index; every path that changes languageNum also sets actualLanguage to
		/// the same entry.
		/// </summary>
		public SupportedLanguage GetLanguage() {
			return supportedLanguages [languageNum];
		}

		/// <summary>
		/// Spanish, Basque and Catalan map to Spanish, Portuguese maps to Portuguese, and anything
		/// else maps to English. If the mapped language is not in the array, neither the index nor
		/// PlayerPrefs changes.
		/// </summary>
		private void DetectDeviceLanguage() {
			SupportedLanguage deviceLang = SupportedLanguage.English;

			if (Application.systemLanguage == SystemLanguage.Spanish
			    || Application.systemLanguage == SystemLanguage.Basque
			    || Application.systemLanguage == SystemLanguage.Catalan) {
				deviceLang = SupportedLanguage.Spanish;
			} else if (Application.systemLanguage == SystemLanguage.Portuguese) {
				deviceLang = SupportedLanguage.Portuguese;
			}

			for (int i = 0; i < supportedLanguages.Length; i++) {
				if (supportedLanguages [i] == deviceLang) {
					languageNum = i;
					actualLanguage = supportedLanguages [i];
					PlayerPrefs.SetString ("Language", actualLanguage.ToString());
					break;
				}
			}
		}

		void Awake() {
			string languagePreference = PlayerPrefs.GetString ("Language");
			for (int i = 0; i < supportedLanguages.Length; i++) {
				if (supportedLanguages [i].ToString () == languagePreference) {
					languageNum = i;
					actualLanguage = supportedLanguages [i];
					break;
				}
			}
			// GetString returns an empty string for a missing key, so the device check runs only
			// when no preference has been saved yet.
			if (languagePreference == string.Empty) {
				DetectDeviceLanguage ();
			}
		}

	}

}
