/*
 * Axis-aligned 2D rectangle held as a min and a max corner. When a new value would pass the other
 * corner, the setters swap that corner in. It can also grow to include points, test whether it
 * contains a point, and pick a uniform random point through Rnd.
 */
using UnityEngine;

public struct Bounds2
{
 
	 private Vector2 mmin;
	 private Vector2 mmax;


	 public Bounds2(Vector2 center)
	 {
		mmin = mmax = center;
	 }

	 public Vector2 min
	 {
			get
			{
				return mmin;
			}
			set
			{
				// If the new min.x is above the current max.x, the old max becomes min and the
				// value becomes max, so min never ends above max; e.g. with min 0 and max 2,
				// setting 5 gives min 2 and max 5.
				if (value.x > mmax.x)
				{
					mmin.x = mmax.x;
					mmax.x = value.x;
				}
				else
				{
					mmin.x = value.x;
				}
				if (value.y > mmax.y)
				{
					mmin.y = mmax.y;
					mmax.y = value.y;
				}   
				else
				{
					mmin.y = value.y;
				}
			}
	 }

	 public Vector2 max
	 {
			get
			{
				 return mmax;
			}
			set
			{
				// Mirrors the min setter: a value below the current min pushes the old min up into
				// max.
				if (value.x < mmin.x)
				{
					mmax.x = mmin.x;
					mmin.x = value.x;
				}
				else
				{
					mmax.x = value.x;
				}
				if (value.y < mmin.y)
				{
					mmax.y = mmin.y;
					mmin.y = value.y;
				}   
				else
				{
					mmax.y = value.y;
				}
			}
	 }
	 public Vector2 size
	 {
		get { return new Vector2(mmax.x - mmin.x, mmax.y - mmin.y) ; }
	 }

	 public Vector2 center
	 {
			get {
				 return new Vector2( ( mmin.x + mmax.x)*0.5f, (mmin.y + mmax.y)*0.5f);
			}
	 }
	 public void SetMinMax(Vector2 _min, Vector2 _max)
	 {
			min = _min;
			max = _max;
	 }
	 /// <summary>
	 /// One check per side is enough while min &lt;= max, since a point cannot lie both below min
	 /// and above max; each axis moves only the side the point lies beyond.
	 /// </summary>
	 public void Encapsulate(Vector2 p)
	 {
			if (p.x < mmin.x)
				 mmin.x = p.x;
			else
				if (p.x > mmax.x)
					 mmax.x = p.x;
			if (p.y < mmin.y)
				 mmin.y = p.y;
			else
				if (p.y > mmax.y)
					 mmax.y = p.y;
	 }

	 public bool Contains (Vector2 p) {

		return (p.x >= mmin.x) && (p.x <= mmax.x) && (p.y >= mmin.y) && (p.y <= mmax.y);
	 }

	 /// <summary>
	 /// Uses the unseeded Rnd.Range, so calling this while Rnd is in seeded mode logs an assert
	 /// error.
	 /// </summary>
	 public Vector2 GetRandomPoint() {

		return new Vector2 (Rnd.Range(mmin.x, mmax.x), Rnd.Range(mmin.y, mmax.y));
	 }

}
