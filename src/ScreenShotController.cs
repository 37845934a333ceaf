using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace CyneTro
{
    public class ScreenShotController : MonoBehaviour
    {
        public string filePath;

        public string fileName;

        // Call this function to take a screenshot and save it to a file
        public void TakeScreenshot()
        {
            StartCoroutine(TakeScreenshotAndSave());
        }
        IEnumerator TakeScreenshotAndSave()
        {
            // Capturing after end of frame ensures rendering is complete for the frame being
            // grabbed.
            yield return new WaitForEndOfFrame();

            // Capture the screen and copy it into an RGB24 texture
            Texture2D screenshot = ScreenCapture.CaptureScreenshotAsTexture();
            // Copying into RGB24 drops alpha. Pixels are copied unchanged, so no flip happens
            // despite the name.
            Texture2D flippedScreenshot = new Texture2D(screenshot.width, screenshot.height, TextureFormat.RGB24, false);

            flippedScreenshot.SetPixels(screenshot.GetPixels());
            flippedScreenshot.Apply();

            // Destroy the original screenshot to free up memory
            Destroy(screenshot);

            // Save the texture as a PNG
            SaveScreenshot(flippedScreenshot);
            Destroy(flippedScreenshot);
        }

        void SaveScreenshot(Texture2D flippedScreenshot)
        {
            // The ".png" extension is appended. Any existing file of the same name is overwritten.
            string result = fileName + ".png";
            // Create the full path where the screenshot will be saved
            string filePath = Path.Combine(this.filePath, result);

            // Convert the texture to PNG format
            byte[] fileBytes = flippedScreenshot.EncodeToPNG();

            // Ensure the directory exists
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));

            // Save the PNG file to disk
            File.WriteAllBytes(filePath, fileBytes);
        }

    }
}
