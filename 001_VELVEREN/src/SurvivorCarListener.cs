/// <summary>
/// Relays the by-name PlayCarIdle callback to the owning SurvivorCar.
/// </summary>
public class SurvivorCarListener : AnimatorListener<SurvivorCar> {

    private void PlayCarIdle() {
        owner.PlayCarIdle();
    }

}
