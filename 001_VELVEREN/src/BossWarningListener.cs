/// <summary>
/// Passes its two private event calls, PlayWarningBGM and WarningEnd, to the owning GameUIManager.
/// </summary>
public class BossWarningListener : AnimatorListener<GameUIManager> {

    private void PlayWarningBGM() {
        owner.PlayWarningBGM();
    }

    private void WarningEnd() {
        owner.WarningEnd();
    }
}
