/// <summary>
/// Receives a game event with an optional float that defaults to 0. TutorialController implements
/// it and passes events on to its current step.
/// </summary>
public interface INotificable
{
	void Notify(GameEventType eventType, float value = 0);
}
