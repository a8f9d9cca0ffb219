/// <summary>
/// Declares one parameterless changeLanguage method for implementers to supply.
/// </summary>
public interface MultipleLanguageUI {
    void changeLanguage();
}
