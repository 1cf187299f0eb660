/*
 * Renders every stage of the first four packs and saves each as a PNG file, for making level
 * thumbnails. The coroutine points the main camera at an off-screen 640x640 render texture, starts
 * each stage through Game, waits for it to be drawn, then reads the pixels back and writes them
 * under dirPath.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class Test : MonoBehaviour {
	public string dirPath;

	void OnEnable() {
		StartCoroutine("Capture");
	}

	void Update() {

	}


	IEnumerator Capture() {
		int resWidth = 640; 
		int resHeight = 640;
		var rt = new RenderTexture(resWidth, resHeight, 24);
		Camera.main.targetTexture = rt;

		Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.ARGB32, false);
		for (int pack = 0; pack < 4; pack++) {
			for (int i = 1; i <= GameData.instance.packs[pack].capacity; i++) {
				Game.instance.pack = pack;
				Game.instance.index = i;

				Game.instance.NewGame();
				// For example, pack 1, stage 7 gives "001007", saved as s-001007.png.
				string filename = string.Format("{0:000}{1:000}", pack, i);
				string path = Path.Combine(dirPath, Path.ChangeExtension("s-"+filename, "png"));
				Debug.Log(filename);

				// Waiting one frame and then until the end of the next lets the new stage finish
				// rendering before ReadPixels runs.
				yield return null;

				yield return new WaitForEndOfFrame();
				
				// ReadPixels copies from the active render texture, so it must be set first.
				RenderTexture.active = rt;
				screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
				screenShot.Apply();
				
				// Encode texture into PNG
				var bytes = screenShot.EncodeToPNG();
				File.WriteAllBytes(path, bytes);
				
				yield return new WaitForSeconds(0.3f);
			}
		}

		// Gives the camera back its screen output and frees the render texture once every stage is
		// captured.
		Camera.main.targetTexture = null;
		RenderTexture.active = null;
		Object.Destroy(rt);
	}
}
