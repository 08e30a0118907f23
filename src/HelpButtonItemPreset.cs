/// <summary>
/// Eight directions, clockwise from UP (0) to UPLEFT (7).
/// </summary>
public enum HelpButtonItemPreset
{
	UP,
	UPRIGHT,
	RIGHT,
	DOWNRIGHT,
	DOWN,
	DOWNLEFT,
	LEFT,
	UPLEFT
};
