/// <summary>
/// Relays the by-name MonitorBeforeDecouple and DecouplePrimary callbacks to the owning wrecking
/// ball.
/// </summary>
public class WreckingBallSwingsListener : AnimatorListener<WreckingBallSwings> {

    private void MonitorBeforeDecouple() {
        owner.MonitorBeforeDecouple();
    }

    private void DecouplePrimary(){
        owner.DecouplePrimary();
    }
}
