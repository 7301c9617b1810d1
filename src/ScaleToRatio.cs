/*
 * On Start, in edit mode too, shrinks the local x or z scale so the x:z footprint matches the
 * renderer's main texture width:height, leaving y unchanged.
 */
using UnityEngine;

[System.Obsolete("ScaleToRatio is deprecated. Use ScaleByDeviceScreenSize instead.")]
[ExecuteInEditMode]
public class ScaleToRatio : MonoBehaviour {

	void Start(){
		var renderer = GetComponent<Renderer>();
		if (renderer != null
			&& renderer.sharedMaterial != null
			&& renderer.sharedMaterial.mainTexture != null) 
		{
			var texture = (Texture2D)renderer.sharedMaterial.mainTexture;
			// Wide texture: z becomes x times height/width, so 200x100 with x=z=2 gives z=1;
			// requiring z>=x skips an already-shortened z.
			if (texture.height < texture.width
				&& transform.localScale.z >= transform.localScale.x) {
				var whRatio = (float)texture.height / texture.width;
				transform.localScale = new Vector3(transform.localScale.x
					,transform.localScale.y
					,transform.localScale.x * whRatio);
			} else if (texture.width < texture.height
				&& transform.localScale.x >= transform.localScale.z) {
				var whRatio = (float)texture.width / texture.height;
				transform.localScale = new Vector3(transform.localScale.z * whRatio
					,transform.localScale.y
					,transform.localScale.z);
			}
		}
	}
}
