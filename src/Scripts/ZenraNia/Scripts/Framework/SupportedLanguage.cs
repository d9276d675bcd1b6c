/*
 * Supported languages, numbered implicitly from English = 0 to Chinese = 10.
 */
namespace ZenraNia
{
  public enum SupportedLanguage
  {
    English,
    Spanish,
    Portuguese,
    Russian,
    French,
    Italian,
    German,
    Swedish,
    Korean,
    Japanese,
    Chinese
  }
}
