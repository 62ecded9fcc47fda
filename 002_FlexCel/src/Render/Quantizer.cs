using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;

namespace FlexCel.Render
{
	/// <summary>
	/// Base class for quantizer implementations. This class won't quantize anything as there's no QuantizePixel method, 
	/// but provides the basic functionality common for all quantizers based on palette precalculation and many single pass usage.
	/// </summary>
	public abstract class Quantizer
	{
		private bool _singlePass;

		/// <summary>
		/// Override this to process the pixel in the first pass of the algorithm
		/// </summary>
		/// <param name="pixel">The pixel to quantize</param>
		/// <remarks>
		/// This function need only be overridden if your quantize algorithm needs two passes,
		/// otherwise only overrid the QuantizePixel method.
		/// </remarks>
		protected virtual void InitialQuantizePixel(int pixel)
		{}

		/// <summary>
		/// Override this to process the pixel in the second pass of the algorithm
		/// </summary>
		/// <param name="pixel">The pixel to quantize</param>
		/// <returns>The quantized value</returns>
		protected abstract byte QuantizePixel(int pixel);

		/// <summary>
		/// Retrieve the palette for the quantized image
		/// </summary>
		/// <param name="original">Any old palette, this is overrided</param>
		/// <returns>The new color palette</returns>
		protected abstract ColorPalette GetPalette(ColorPalette original);
		
		/// <summary>
		/// Does the partial basic initialization for Quantizer.
		/// </summary>
		/// <param name="singlePass"></param>
		protected Quantizer(bool singlePass) 
		{
			_singlePass=singlePass;
		}
	
		/// <summary>
		/// Quantize an image and return the resulting output bitmap.
		/// </summary>
		/// <param name="Source">The image to quantize</param>
		/// <param name="Result">The quantized bitmap to be created.</param>
		public void Quantize(Image Source,Bitmap Result) 
		{
			// Both passes read each pixel as one Int32, so only 32-bit ARGB sources are accepted.
			if (Source.PixelFormat!=PixelFormat.Format32bppPArgb &&
				Source.PixelFormat!=PixelFormat.Format32bppArgb)
				throw new ArgumentException("Please convert the image to Format32bppPArgb before calling this method");
			if (Result.PixelFormat!=PixelFormat.Format8bppIndexed)
				throw new ArgumentException("Result image should be Format8bppIndexed");

			int height = Source.Height;
			int width = Source.Width;

			// These same bounds also lock Result in SecondPass, so Result must be at least as
			// large as Source.
			Rectangle bounds = new Rectangle(0,0,width,height);
			BitmapData sourceData=null;

			// Source must really be a Bitmap, since this cast throws for other Image types.
			Bitmap src=(Bitmap)Source;

			try 
			{
				// The first pass runs before GetPalette so a two-pass quantizer can build its
				// palette from every pixel. The palette must be in place before the second pass
				// writes indices that refer to it.
				sourceData = src.LockBits(bounds, ImageLockMode.ReadOnly, Source.PixelFormat);
				//Get the image bits.

				if (!_singlePass)
					FirstPass(sourceData, width, height);

				
				//We set here the result palette and bounds.
				Result.Palette = GetPalette(Result.Palette);
				
				//Second pass
				SecondPass(sourceData, Result, width, height, bounds);
			}
			finally 
			{
				src.UnlockBits(sourceData);
			}

		}
		

		/// <summary>
		/// Execute the first pass through the pixels in the image.
		/// </summary>
		/// <param name="sourceData">The source data</param>
		/// <param name="width">The width in pixels of the image</param>
		/// <param name="height">The height in pixels of the image</param>
		/// <remarks>
		/// If your quantizer does not need a pass through the pixels this should (and can be) left alone.
		/// </remarks>
		protected internal virtual void FirstPass(BitmapData sourceData,int width, int height) 
		{
			//Define a pointer to the bitmap data.
			IntPtr pSourceRow=sourceData.Scan0;
			int sourceOffset=0;
			// Rows advance by Stride, not width*4, because GDI+ may pad each scan line. Addresses
			// are formed through ToInt64 so the offset also works on 64-bit.
			int strideSource=sourceData.Stride;
			int[] rows=new int[width];

			//Loop through each row.
			for (int row=0;row<height;row++) 
			{
				int sourceOffsetInBytes=0;

				//Copy current row values
				Marshal.Copy(new IntPtr(pSourceRow.ToInt64()+sourceOffset), rows, 0, rows.Length);

				//And loop through each column.
				for (int col=0;col<width;col++) 
				{
					InitialQuantizePixel(rows[sourceOffsetInBytes]);
					sourceOffsetInBytes++;
				}

				//Increment the offset counter to the next row.
				sourceOffset+=strideSource;
			}
		}


		/// <summary>
		/// Execute a second pass through the bitmap.
		/// </summary>
		/// <param name="sourceData">Source bitmap, locked into memory.</param>
		/// <param name="Result">Result bitmap.</param>
		/// <param name="width">Width of source ane result bitmaps.</param>
		/// <param name="height">Height of source and result bitmaps.</param>
		/// <param name="bounds">Bounds of the bitmap.</param>
		protected internal virtual void SecondPass(BitmapData sourceData, Bitmap Result, int width, int height,Rectangle bounds) 
		{

			BitmapData resultData=null;

			try 
			{
				// The lock is write-only because every destination row, padding included, is
				// overwritten from destRow.
				resultData = Result.LockBits(bounds, ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);


				//Define a pointer to the bitmap data.
				IntPtr pSourceRow=sourceData.Scan0;
				int sourceOffset=0;
				int strideSource=sourceData.Stride;

				IntPtr pPreviousPixel=pSourceRow;

				//Fill the previous pixel buffer with the first pixel
				//so that the first call to GetQuantizedColor will 
				//always return the same color.
				int pval = Marshal.ReadInt32(pPreviousPixel, sourceOffset);
				// Seeding pval and b with the first pixel keeps them paired, so the loop can reuse
				// b whenever a pixel repeats the previous one.
				byte b=QuantizePixel(pval);

				//Define destination pointers
				IntPtr pDestRow=resultData.Scan0;
				int destOffset=0;
				int strideDest=resultData.Stride;

				int[] sourceRows=new int[width];
				// The buffer is sized to the full stride. Bytes past width are never written and
				// stay zero.
				byte[] destRow=new byte[strideDest];

				//Loop through each row.
				for (int row=0;row<height;row++) 
				{
					int sourceOffsetInBytes=0;
					Marshal.Copy(new IntPtr(pSourceRow.ToInt64()+sourceOffset), sourceRows, 0, sourceRows.Length);
				
					//And loop through each column.
					for (int col=0;col<width;col++) 
					{
						int pcol=sourceRows[sourceOffsetInBytes];
						// QuantizePixel is called only when the colour differs from the previous
						// pixel, so a run of one colour costs one call. This relies on the same
						// input always giving the same index.
						if (pval!=pcol) 
						{
							//Quantize a color.
							b=QuantizePixel(pcol);
							pval=pcol;
						}
						destRow[col]=b;
						sourceOffsetInBytes++;
					}

					Marshal.Copy(destRow, 0, new IntPtr(pDestRow.ToInt64()+destOffset), destRow.Length);
				
					//Increment the offset counter to the next row.
					sourceOffset+=strideSource;
					destOffset+=strideDest;
				}
			}
			finally 
			{
				Result.UnlockBits(resultData);
			}
		}
	}
}
