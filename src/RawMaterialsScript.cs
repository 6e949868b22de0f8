/*
 * A raw material item that can be marked consumed and later eaten. Once eaten, it fades its
 * renderers toward a near-transparent white and destroys itself after 0.1 seconds.
 */
using UnityEngine;

public class RawMaterialsScript : MonoBehaviour {

	public string rawMaterialName	= "DEFAULT RAW MATERIAL NAME";
	public int rawMaterialNumber;
	
	private bool consumed					= false;
	private bool beingEaten					= false;	
	
	Color eatenColor						= Color.white;
	
	Renderer[] renderers;
	
	float eatTime							= 0.1f;
	
	void Awake()
	{
		eatenColor.a = 0.1f;
		renderers = gameObject.GetComponentsInChildren<Renderer>();		
	}

	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(beingEaten)
		{
		
			// Fade the entire raw material out before despawning it
		
			foreach ( Renderer child in renderers )
			{
        		// Each frame moves the color 10% of the remaining way toward eatenColor, so how
        		// far the fade gets depends on how many frames fit in the 0.1 seconds.
        		child.material.color = Color.Lerp(child.material.color, eatenColor, 0.1f);
			}
			
			eatTime -= Time.deltaTime;
			
			if(eatTime <= 0)
			{
				Destroy (gameObject);
			}		
		}	
	}
	
	public string getRawMaterialDescription()
	{
		return (rawMaterialName + "(" + rawMaterialNumber + ")");
	}
	
	public bool isConsumed()
	{
		return consumed;
	}
	
	public void consumeMaterial()
	{
		consumed = true;
	}
	
	public void eatMaterial()
	{
		if(!beingEaten)
		{
			beingEaten = true;
		}
	}
}
