/// <summary>
/// The four corners where the player rides from one plane onto the next.
/// </summary>
public enum Corner {
	topLeft, topRight, bottomLeft, bottomRight
}
