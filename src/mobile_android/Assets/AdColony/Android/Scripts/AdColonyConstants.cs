/*
 * Declares option enums for ad size, mockup style, placement, audience gender and orientation;
 * each starts at zero and numbers the rest consecutively.
 */
using UnityEngine;

public enum AdSize
{
	BANNER = 0,
	IAB_MRECT,
	IAB_BANNER,
	IAB_LEADERBOARD,
	SMART_BANNER
}

public enum AdMockupStyle
{
	DARK = 0,
	LIGHT
}

public enum AdVerticalPosition
{
	CENTER_VERTICAL = 0,
	TOP,
	BOTTOM
}

public enum AdHorizontalPosition
{
	CENTER_HORIZONTAL = 0,
	LEFT,
	RIGHT
}

public enum AdGender
{
	UNKNOWN = 0,
	MALE,
	FEMALE
}

public enum AdOrientation
{
	HORIZONTAL = 0,
	VERTICAL
}
