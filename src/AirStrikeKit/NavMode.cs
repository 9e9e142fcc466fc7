/*
 * Defines three navigation modes: Third, Cockpit and None.
 */
namespace AirStrikeKit{
	public enum NavMode{
		Third,
		Cockpit,
		None
	}
}
