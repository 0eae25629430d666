// Replacement of the colour helper the scripts call: hue, saturation and brightness (each 0..1)
// converted to and from the engine's RGB Color.
using System;
using UnityEngine;

public struct HSBColor
{
	public float h, s, b, a;

	public HSBColor(float h, float s, float b, float a = 1)
	{
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	public HSBColor(Color color)
	{
		float max = Math.Max(color.r, Math.Max(color.g, color.b));
		float delta = max - Math.Min(color.r, Math.Min(color.g, color.b));
		b = max;
		s = max > 0 ? delta / max : 0;
		a = color.a;
		if (delta <= 0) h = 0;
		else if (max == color.r) h = ((color.g - color.b) / delta + 6) % 6 / 6;
		else if (max == color.g) h = ((color.b - color.r) / delta + 2) / 6;
		else h = ((color.r - color.g) / delta + 4) / 6;
	}

	public Color ToColor()
	{
		float hue = (h % 1 + 1) % 1 * 6;
		float c = b * s, x = c * (1 - Math.Abs(hue % 2 - 1)), m = b - c;
		float[] rgb;
		switch ((int)hue)
		{
			case 0: rgb = new[] { c, x, 0f }; break;
			case 1: rgb = new[] { x, c, 0f }; break;
			case 2: rgb = new[] { 0f, c, x }; break;
			case 3: rgb = new[] { 0f, x, c }; break;
			case 4: rgb = new[] { x, 0f, c }; break;
			default: rgb = new[] { c, 0f, x }; break;
		}
		return new Color(rgb[0] + m, rgb[1] + m, rgb[2] + m, a);
	}
}
