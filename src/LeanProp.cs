/// <summary>
/// Lists selectable transform properties (positions, single or local axes, scale) plus color.
/// </summary>
public enum LeanProp
{
	position,
	localPosition,
	x,
	y,
	z,
	localX,
	localY,
	localZ,
	scale,
	color
}
