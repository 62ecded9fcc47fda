/*
 * Clamps points and rectangles into the range from MinSize to MaxSize before they are drawn. The
 * point overloads clamp each coordinate and return true if any was moved. The rectangle overloads
 * return true, leaving their input unchanged, when the shape lies wholly outside the range;
 * otherwise they trim its edges to fit and return false.
 */
using System.Drawing;

namespace FlexCel.Render
{
	internal class PointOutside
	{
		private PointOutside()
		{
		}

		//If the Gdi API cannot reliably draw a point, we change it here.
		//if it returns true, is that the point was outside the inner rectangle.
		private const int MaxSize=4000000;
		private const int MinSize=-MaxSize;
		public static bool Check(ref float x, ref float y)
		{
			bool result=false;
			if (x>MaxSize)
			{
				x=MaxSize;
				result=true;
			}
			if (y>MaxSize)
			{
				y=MaxSize;
				result=true;
			}
			
			if (x<MinSize)
			{
				x=MinSize;
				result=true;
			}
			if (y<MinSize)
			{
				y=MinSize;
				result=true;
			}

			return result;
		}

		public static bool Check(ref FlexCel.Core.TPointF p)
		{
			bool result=false;
			if (p.X>MaxSize)
			{
				p.X=MaxSize;
				result=true;
			}
			if (p.Y>MaxSize)
			{
				p.Y=MaxSize;
				result=true;
			}
			
			if (p.X<MinSize)
			{
				p.X=MinSize;
				result=true;
			}
			if (p.Y<MinSize)
			{
				p.Y=MinSize;
				result=true;
			}

			return result;
		}

		public static bool Check(ref RectangleF r)
		{
			// The rectangle is wholly out of range, so it is reported as outside and left
			// unchanged.
			if (r.Right<MinSize || r.Bottom<MinSize || r.Left>MaxSize || r.Top>MaxSize) 
				return true;

			float left=r.Left<MinSize?MinSize:r.Left;
			float right=r.Right>MaxSize?MaxSize:r.Right;
			float top=r.Top<MinSize?MinSize:r.Top;
			float bottom=r.Bottom>MaxSize?MaxSize:r.Bottom;

			r=RectangleF.FromLTRB(left, top, right, bottom);
			return false;
		}

		public static bool Check(ref float x, ref float y, ref float w, ref float h)
		{
			float right=x+w;
			float bottom=y+h;
			if (right<MinSize || bottom<MinSize || x>MaxSize || y>MaxSize) 
				return true;

			if (x<MinSize) 
			{
				x=MinSize;
				// The width is rebuilt from the saved right edge so that edge stays put;
				// x=-5000000, w=6000000 gives right=1000000, x=-4000000, w=5000000.
				w=right-x;
			}
			if (y<MinSize) 
			{
				y=MinSize;
				h=bottom-y;
			}
			// This uses x after any clamping, so the right edge lands exactly on MaxSize.
			if (right>MaxSize) 
				w=MaxSize-x;

			if (bottom>MaxSize) 
				h=MaxSize-y;

			return false;

		}

	}
}
