/*
 * Maps each Escape press to one back action, ignoring it while the loading window reports loading.
 * An open popup is closed first; otherwise play returns to the title screen; otherwise the title
 * screen asks whether to quit, using the four localized texts for the dialog.
 */
using ZenraNia;
using UnityEngine;

public class AndroidButtonController : MonoBehaviour
{
    public LocalizedTextCollection quitGameTitle;
    public LocalizedTextCollection quitGameQuestion;
    public LocalizedTextCollection quitGameAffirmative;
    public LocalizedTextCollection quitGameNegative;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && !UIController.instance.loadingWindow.isLoading)
        {
            // The else-if chain means one press does only one thing, so closing a popup never also
            // changes the game state.
            if (UIController.instance.actualPopup != null)
                UIController.instance.actualPopup.Close();
            else if (GameManager.instance.gameState == GameState.Playing)
                GameManager.instance.SetGameState(GameState.GameTitle);
            else if (GameManager.instance.gameState == GameState.GameTitle)
                UIController.instance.infoTextWindow.Show(quitGameTitle.localizedText, quitGameQuestion.localizedText, quitGameNegative.localizedText, () =>
                {
                    UIController.instance.infoTextWindow.Close();
                }, quitGameAffirmative.localizedText, () =>
                {
                    Application.Quit();
                });
        }
    }
}
