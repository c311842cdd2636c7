/*
 * On Start, applies the Layer name and layerID order to one renderer on this object, picked by the
 * two flags.
 */
using UnityEngine;

public class PRINOLIOLayerSort : MonoBehaviour {

	public string Layer;

	public bool b_isParticle=false;
	public int layerID;

	public bool b_isParticleRenderer=false;
	void Start () {

		if(!b_isParticle&&!b_isParticleRenderer){
			GetComponent<MeshRenderer>().sortingLayerName = Layer;
			gameObject.GetComponent<MeshRenderer>().sortingOrder=layerID;
			
		}
		else if(b_isParticleRenderer){
			GetComponent<ParticleRenderer>().sortingLayerName = Layer;
			gameObject.GetComponent<ParticleRenderer>().sortingOrder=layerID;
		}
		else{
			// Reached only when b_isParticle alone is set; uses whichever Renderer component comes
			// first.
			GetComponent<Renderer>().sortingLayerName =Layer;
			gameObject.GetComponent<Renderer>().sortingOrder=layerID;
		}
	}


}
