/// <summary>
/// The four planes of the tunnel that the player rides.
/// </summary>
public enum VelociboxPlane {
	ground, ceiling, left, right
}
