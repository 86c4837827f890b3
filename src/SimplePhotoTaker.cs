/*
 * Saves a webcam frame as a square JPEG and reads or deletes such files. TakePhoto crops a centred
 * square, undoes the camera's vertical mirroring and rotation in pixel arrays, then encodes at
 * quality 75 and writes to filePath; LoadPhoto and Delete act on the same path.
 */
using UnityEngine;
using System.IO;

public static class SimplePhotoTaker {
	
	public static void TakePhoto(WebCamTexture webCamTexture, string filePath)
	{
		if (webCamTexture.isPlaying)
		{
			// The side is min(512, width, height): a 1280x720 feed gives 512 with offsets
			// (1280-512)/2=384 and (720-512)/2=104, while a 320x240 feed gives 240.
			int photoSize = 512;
			
			int camWidth = webCamTexture.width;
			int camHeight = webCamTexture.height;

			if (camWidth < camHeight)
			{
				if (photoSize > camWidth)
					photoSize = camWidth;
			}
			else
			{
				if (photoSize > camHeight)
					photoSize = camHeight;
			}
			
			int xOffset = (int)((camWidth - photoSize) * .5f);
			int yOffset = (int)((camHeight - photoSize) * .5f);
			
			Color32[] nonRotatedPixels = new Color32[photoSize * photoSize];
			Color32[] pixels = new Color32[camWidth * camHeight];
			
			webCamTexture.GetPixels32(pixels);
			
			int p = 0;
			int scanSize = photoSize;
			int scanWidth = camWidth;

			for (int y = yOffset; y < yOffset + photoSize; y++)
			{
				for (int x = xOffset; x < xOffset + photoSize; x++)
				{
					nonRotatedPixels[p] = pixels[y * scanWidth + x];
					p += 1;
				}
			}
			
			Color32[] rotatedPixels = (Color32[])nonRotatedPixels.Clone();
			
			p = 0;
			scanWidth = photoSize;			
			
			// Reversing the row order flips the square vertically; the copy back makes the
			// rotation step below read the flipped image.
			if (!webCamTexture.videoVerticallyMirrored)
			{
				scanSize = photoSize - 1;
				for (int row = scanSize; row >= 0; row--)
				{
					for (int col = 0; col < photoSize; col++)
					{
						rotatedPixels[p] = nonRotatedPixels[col + scanWidth * row];
						p += 1;
					}
				}
				
				System.Array.Copy(rotatedPixels, nonRotatedPixels, rotatedPixels.Length);
			}
			
			// Output row (size-1-row), column col takes source x=row, y=col, which turns the
			// square a quarter turn.
			if (webCamTexture.videoRotationAngle == 90 || webCamTexture.videoRotationAngle == 270)
			{
				p = 0;
				scanWidth = photoSize;
				scanSize = photoSize - 1;
				for (int row = scanSize; row >= 0; row--)
				{
					for (int col = 0; col < photoSize; col++)
					{
						rotatedPixels[p] = nonRotatedPixels[row + scanWidth * col];
						p += 1;
					}
				}
			}

			// Reversing the whole array turns the image half a turn, so 270 gets the quarter turn
			// above plus this one.
			if (webCamTexture.videoRotationAngle == 180 || webCamTexture.videoRotationAngle == 270)
			{
				System.Array.Reverse(rotatedPixels);
			}
			
			// Gen photo
			var photo = new Texture2D(photoSize, photoSize);
			photo.SetPixels32(rotatedPixels);
			photo.Apply();
			byte[] bPhoto = photo.EncodeToJPG(75);
			
			File.WriteAllBytes(filePath, bPhoto);
			Object.Destroy(photo);
			
			Debug.Log("Photo saved at: " + filePath);
			
		}
		else
		{
			Debug.Log("Webcam texture must be playing in order to take photo.");
		}
	}
	
	public static byte[] LoadPhoto(string filePath)
	{
		if (File.Exists(filePath))
		{
			byte[] data = File.ReadAllBytes(filePath);
			Debug.Log("Photo loaded from: " + filePath);
			return data;
		}
		else
		{
			// Callers get null rather than an exception when no file exists.
			return null;
		}
	}


	/// <summary>
	/// A missing file is ignored; an IOException is logged as a warning, while other exceptions
	/// propagate.
	/// </summary>
	public static void Delete(string filePath)
	{
		if (File.Exists(filePath))
		{
			try
			{
				File.Delete(filePath);
				Debug.Log("Erased save data at: " + filePath);
			}
			catch (System.IO.IOException)
			{
				Debug.LogWarning("Could not erase save data at: " + filePath);
			}
		}
	}
}
