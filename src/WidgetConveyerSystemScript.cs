/*
 * Spawns either a widget or a garbage object at the WidgetSpawnLocation scene object and then
 * moves items along a conveyer. Each spawn starts the conveyer and a half-second pause. Once the
 * pause runs out, Update finds each collider in the mask inside the WidgetSphereCollider's sphere
 * every frame and shifts it 0.05 units along negative x.
 */
using UnityEngine;

public class WidgetConveyerSystemScript : MonoBehaviour
{
	private GameObject widgetSpawnerLocation;
	public LayerMask widgetAndGarbageMask;
	
	public GameObject widgetObject;
	public GameObject incorrectPartsGarbageObject;
	
	private SphereCollider widgetSphereCollider;

	private bool moveConveyer = false;
	
	private float widgetDropTime = 0.5f;
	
	private GameObject[] widgetsOnConveyer;

	private float widgetDropCountdown = 0.0f;
	
	private Collider[] widgetColliders;
	
	private Vector3[] widgetColliderPositions;

	private Vector3 conveyerStep = Vector3.zero;
	
	void Awake ()
	{
		widgetSpawnerLocation = GameObject.Find("WidgetSpawnLocation");
		widgetSphereCollider = GameObject.Find("WidgetSphereCollider").GetComponent<SphereCollider>();
		
		if (!widgetSpawnerLocation || !widgetSphereCollider)
			Debug.LogError("cant find widget spawn location or related component");
		
		conveyerStep = new Vector3(-0.05f, 0, 0);

	}
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		if (moveConveyer)
		{
			if (widgetDropCountdown > 0)
			{
				widgetDropCountdown -= Time.deltaTime;
			}
			
			else
			{
				
				// Only objects overlapping the sphere move, so an item stops once it has been
				// pushed outside the radius.
				widgetColliders = Physics.OverlapSphere(
					widgetSphereCollider.transform.position,
					widgetSphereCollider.radius,
					widgetAndGarbageMask);
		
				for (int i = 0; i < widgetColliders.Length; ++i)
				{
					widgetColliders[i].transform.Translate(conveyerStep);
				}
			}
		}

	}
	
	
	/// <summary>
	/// The branches differ only in the prefab spawned. Each resets the countdown, so spawning
	/// during movement pauses the conveyer for another 0.5 seconds.
	/// </summary>
	public void spawnWidgetAndMoveConveyer(bool partsWereCorrect)
	{
		if (partsWereCorrect)
		{
			Instantiate ( widgetObject, widgetSpawnerLocation.transform.position, widgetSpawnerLocation.transform.rotation );
			
			moveConveyer = true;
			
			widgetDropCountdown = widgetDropTime;
		}
		
		else
		{
			Instantiate ( incorrectPartsGarbageObject, widgetSpawnerLocation.transform.position, widgetSpawnerLocation.transform.rotation );
			
			moveConveyer = true;
			
			widgetDropCountdown = widgetDropTime;
		}
	}
}
