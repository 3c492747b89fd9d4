/*
 * Serializable hue-saturation-brightness color with all four channels in 0..1, converted to and
 * from Unity Color and blended in HSB space. FromColor takes the largest and smallest RGB channels
 * to get brightness, saturation and a 60-degree hue sector. ToColor reverses that sector by
 * sector, and Lerp moves hue along the shorter way round the color wheel.
 */
using UnityEngine;
using System.Xml.Serialization;

[System.Serializable]
public struct HSBColor {
	public float h;
	public float s;
	public float b;
	public float a;

	public HSBColor(float h, float s, float b, float a){
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = a;
	}

	/// <summary>
	/// Alpha defaults to fully opaque.
	/// </summary>
	public HSBColor(float h, float s, float b){
		this.h = h;
		this.s = s;
		this.b = b;
		this.a = 1f;
	}

	public HSBColor(Color col){
		HSBColor temp = FromColor(col);
		h = temp.h;
		s = temp.s;
		b = temp.b;
		a = temp.a;
	}
	
	public static HSBColor FromColor(Color color){
		HSBColor ret = new HSBColor(0f, 0f, 0f, color.a);

		float r = color.r;
		float g = color.g;
		float b = color.b;

		float max = Mathf.Max(r, Mathf.Max(g, b));
		
		// Black, or all channels zero or below, returns hue, saturation and brightness zero,
		// avoiding the division by max further down.
		if (max <= 0) {
			return ret;
		}

		float min = Mathf.Min(r, Mathf.Min(g, b));
		float dif = max - min;

		// Hue in degrees comes from the sector of the largest channel; e.g. r=1, g=0.5, b=0 gives
		// dif 1 and reaches the last branch, (0.5-0)/1*60 = 30 degrees.
		if (max > min) {
			if (g == max) {
				ret.h = (b - r) / dif * 60f + 120f;
			}
			else if (b == max) {
				ret.h = (r - g) / dif * 60f + 240f;
			}
			else if (b > g) {
				ret.h = (g - b) / dif * 60f + 360f;
			}
			else {
				ret.h = (g - b) / dif * 60f;
			}
			if (ret.h < 0) {
				ret.h = ret.h + 360f;
			}
		}
		else {
			ret.h = 0;
		}
		
		// Hue is scaled from degrees to 0..1 and saturation is the spread relative to max; e.g. 30
		// degrees becomes about 0.083, and r=1, g=0.5, b=0 gives s=1 and b=1.
		ret.h *= 1f/360f;
		ret.s = (dif / max) * 1f;
		ret.b = max;
		
		return ret;
	}
	
	public static Color ToColor(HSBColor hsbColor){
		float r = hsbColor.b;
		float g = hsbColor.b;
		float b = hsbColor.b;
		// Zero saturation leaves a gray with every channel equal to brightness; otherwise each
		// 60-degree sector holds one channel at max and one at min, and ramps the third.
		if (hsbColor.s != 0) {
			float max = hsbColor.b;
			float dif = hsbColor.b * hsbColor.s;
			float min = hsbColor.b - dif;
			
			float h = hsbColor.h * 360f;
			
			// E.g. h about 0.083 (30 degrees), s=1, b=1 gives max 1, min 0, dif 1, so r=1,
			// g=30/60=0.5, b=0, matching the FromColor example.
			if (h < 60f) {
				r = max;
				g = h * dif / 60f + min;
				b = min;
			}
			else if (h < 120f) {
				r = -(h - 120f) * dif / 60f + min;
				g = max;
				b = min;
			}
			else if (h < 180f) {
				r = min;
				g = max;
				b = (h - 120f) * dif / 60f + min;
			}
			else if (h < 240f) {
				r = min;
				g = -(h - 240f) * dif / 60f + min;
				b = max;
			}
			else if (h < 300f) {
				r = (h - 240f) * dif / 60f + min;
				g = min;
				b = max;
			}
			else if (h <= 360f) {
				r = max;
				g = min;
				b = -(h - 360f) * dif / 60 + min;
			}
			else {
				r = 0;
				g = 0;
				b = 0;
			}
		}
		
		// Channels are clamped to 0..1, so a brightness above 1 saturates rather than giving
		// out-of-range components.
		return new Color(Mathf.Clamp01(r),Mathf.Clamp01(g),Mathf.Clamp01(b),hsbColor.a);
	}
	public Color ToColor(){
		return ToColor(this);
	}

	public override string ToString(){
		return "H:" + h + " S:" + s + " B:" + b;
	}
	
	/// <summary>
	/// Brightness and alpha blend linearly. A color with zero brightness gives up both its hue and
	/// saturation to the other color, and one with zero saturation gives up only its hue, because
	/// such a color shows no hue.
	/// </summary>
	public static HSBColor Lerp(HSBColor a, HSBColor b, float t){
		float h,s;
		
		//check special case were a or b is desaturated, in that case just use h of the other color
		if(a.b == 0){
			h = b.h;
			s = b.s;
		}
		else if(b.b == 0){
			h = a.h;
			s = a.s;
		}
		else{

			// if one of the colors is white or black, just steal the hue of the other color
			if (a.s == 0) {
				h = b.h;
			}
			else if(b.s == 0){
				h = a.h;
			}
			else{
				// working around the Lerp shortest hue bug
				float angle = Mathf.LerpAngle(a.h * 360f,b.h * 360f,t);
				
				while(angle < 0f)
					angle += 360f;
				while(angle > 360f)
					angle -= 360f;
				
				h = angle / 360f;
			}
			s = Mathf.Lerp(a.s,b.s,t);
		}

		return new HSBColor(h, s, Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));

	}
}
