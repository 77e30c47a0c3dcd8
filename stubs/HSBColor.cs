// Stands in for the outside script HSBColor: a colour as hue, saturation, brightness and alpha.
using UnityEngine;

public struct HSBColor {
	public float h, s, b, a;

	public HSBColor(float h, float s, float b, float a) { this.h = h; this.s = s; this.b = b; this.a = a; }
	public HSBColor(Color col) { this = FromColor(col); }

	/// <summary>
	/// Hue 0..1 starts at red; black and greys get hue and saturation 0.
	/// </summary>
	public static HSBColor FromColor(Color color) {
		float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
		float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
		float delta = max - min;
		float hue = 0f;
		if (delta > 0f) {
			if (max == color.r) hue = (color.g - color.b) / delta;
			else if (max == color.g) hue = 2f + (color.b - color.r) / delta;
			else hue = 4f + (color.r - color.g) / delta;
			hue /= 6f;
			if (hue < 0f) hue += 1f;
		}
		float sat = max > 0f ? delta / max : 0f;
		return new HSBColor(hue, sat, max, color.a);
	}

	/// <summary>
	/// Hue wraps around (1.2 acts as 0.2); s and b are clamped to 0..1, a is kept as is.
	/// </summary>
	public static Color ToColor(HSBColor hsb) {
		float hue = hsb.h - (float)System.Math.Floor(hsb.h);
		float sat = Mathf.Clamp01(hsb.s);
		float v = Mathf.Clamp01(hsb.b);
		float h6 = hue * 6f;
		int sector = (int)System.Math.Floor(h6) % 6;
		float f = h6 - (float)System.Math.Floor(h6);
		float p = v * (1f - sat);
		float q = v * (1f - sat * f);
		float t = v * (1f - sat * (1f - f));
		switch (sector) {
			case 0: return new Color(v, t, p, hsb.a);
			case 1: return new Color(q, v, p, hsb.a);
			case 2: return new Color(p, v, t, hsb.a);
			case 3: return new Color(p, q, v, hsb.a);
			case 4: return new Color(t, p, v, hsb.a);
			default: return new Color(v, p, q, hsb.a);
		}
	}

	public Color ToColor() { return ToColor(this); }
}
