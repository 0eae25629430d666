using UnityEngine;

/// <summary>
/// The Data class.
/// </summary>
public class InputData
{

	public bool light = false;
	
	public bool up = false;

	public bool down = false;

	/// <summary>
	/// initializes the Data class.
	/// </summary>
	public InputData(bool light, bool up, bool down)
	{
		this.light = light;
		this.up = up;
		this.down = down;
	}

	public InputData():this(false, false, false)
	{
	}

	/// <summary>
	/// Each flag is merged with OR, so a flag set in either operand stays set. A new instance is
	/// returned and the operands are unchanged.
	/// </summary>
	public static InputData operator + (InputData a, InputData b)
	{
		return new InputData(a.light || b.light, a.up || b.up, a.down || b.down);
	}
}
