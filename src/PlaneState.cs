/// <summary>
/// A plane starts Idle; Aircraft.FlightAi moves it to Ready and promotes one Ready plane at a
/// time to Flight.
/// </summary>
public enum PlaneState {
	Idle,
	Ready,
	Flight
}
