namespace Ui.Options
{
    // One tab of the options screen (audio, gameplay, controls, video).
    public interface IOptionsCategory
    {
        void Init();
        void Show();
        void Hide();
        void Reset();
        /// <summary>
        /// Returns the OptionsCategoryE value this tab stands for.
        /// </summary>
        OptionsCategorySelectionUi.OptionsCategoryE GetCurrentCategory();
        void RetrieveValuesIntoVariable(global::Options.OptionsValues values);
        void SetValuesFromVariable(global::Options.OptionsValues values);
    }
}
