/*
 * Drives a first-person worker who looks at, picks up, carries, places and throws factory items.
 * Each Update casts a short ray from the screen centre against a series of layer masks, records
 * the first kind of object hit as the highlighted object, and writes a hint into the reticle
 * label. Pressing E then acts on the held and highlighted objects: it places into part, shipping
 * or raw material slots, throws, picks up, or presses a factory button. Whatever is held is then
 * pinned to a hold point in front of the camera, and the P and O keys log factory completion
 * checks.
 */
using UnityEngine;
using UnityEngine.UI;

public class WorkerScript : MonoBehaviour
{
	/// <summary>
	/// Each mask selects one category for the raycasts in Update, so an object on none of them can
	/// never be highlighted or interacted with.
	/// </summary>
	public LayerMask partsMask;
	public LayerMask partsSlotMask;
	public LayerMask widgetMask;

	public LayerMask widgetShippingMask;
	public LayerMask factoryButtonMask;
	public LayerMask garbageMask;

	public LayerMask rawMaterialsMask;
	public LayerMask rawMaterialSlotMask;

	public Sprite reticleInactive;
	public Sprite reticleActive;

	/// <summary>
	/// These are UI elements found by name in Awake. activateReticle and deactivateReticle swap the
	/// sprite on the reticle Image and the text on the label.
	/// </summary>
	RectTransform reticle;
	RectTransform interactionLabel;
	/// <summary>
	/// The raycasts rewrite the highlighted object every frame. The held object stays set from
	/// pick-up until it is placed or thrown, so at most one item is held at a time.
	/// </summary>
	GameObject currentlyHighlightedObject;
	GameObject currentlyHeldObject;

	/// <summary>
	/// Held items are pinned to the first transform each frame, and thrown items start from the
	/// second.
	/// </summary>
	Transform heldObjectPosition;
	Transform throwObjectPosition;

	/// <summary>
	/// The impulse is applied along the camera's forward axis, so the speed it gives depends on the
	/// thrown object's Rigidbody mass.
	/// </summary>
	public float partThrowForceImpulse = 5.0f;

	// Use this for initialization
	void Awake()
	{
		// Lookups go by scene object name, so objects with exactly these names must exist when the
		// worker wakes.
		reticle = GameObject.Find("Reticle").GetComponent<RectTransform>();
		interactionLabel = GameObject.Find("InteractionLabel").GetComponent<RectTransform>();

		if (!reticle || !interactionLabel)
		{
			Debug.LogError("can't find reticle and/or interactionLabel");
		}

		heldObjectPosition = GameObject.Find("HeldObjectPosition").transform;
		throwObjectPosition = GameObject.Find("ThrowObjectPosition").transform;

		if (!heldObjectPosition || !throwObjectPosition)
		{
			Debug.LogError("can't find heldObjectPosition and/or throwObjectPosition");
		}

		// Hides the mouse pointer, since aiming is done with the centre reticle.
		Cursor.visible = false;
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
		// Viewport point (0.5, 0.5) is the screen centre, so the ray leaves the main camera
		// straight through the reticle.
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));
		RaycastHit hit;
		// This is the reach in world units: anything farther than 2.5 along the ray is ignored.
		float distance = 2.5f;

		// The masks are tried in a fixed order and the first hit wins. Parts come first, then part
		// slots, widgets, shipping slots, garbage, raw materials, raw material slots and factory
		// buttons. Each cast sees only its own mask, so a part 2 units away is chosen over a part
		// slot 1 unit away.
		if (Physics.Raycast(ray, out hit, distance, partsMask))
		{
			currentlyHighlightedObject = hit.transform.gameObject;

			// While something is carried, a part is still highlighted, but no new label is written
			// for it.
			if (!currentlyHeldObject)
			{
				activateReticle("Grab Part: " + hit.transform.gameObject.GetComponent<PartScript>().getPartDescription());
			}
		}
		else if (Physics.Raycast(ray, out hit, distance, partsSlotMask))
		{
			currentlyHighlightedObject = hit.transform.gameObject;

			if (currentlyHeldObject)
			{
				if (currentlyHeldObject.GetComponent<PartScript>())
				{
					// The slot's required number is compared with the held part's number only to
					// choose the hint. Whether the slot can actually take the part is decided
					// later by takePart.
					if (hit.transform.gameObject.GetComponent<PartsSlotScript>().partRequired == currentlyHeldObject.GetComponent<PartScript>().partNumber)
					{
						activateReticle("Put " + currentlyHeldObject.GetComponent<PartScript>().getPartDescription() + "  in this Part Slot");
					}
					else
					{
						activateReticle("This part does not go in this slot. (needs " + hit.transform.gameObject.GetComponent<PartsSlotScript>().partRequired + ", you have " + currentlyHeldObject.GetComponent<PartScript>().partNumber + ")");
					}
				}
				else if (currentlyHeldObject.GetComponent<WidgetScript>())
				{
					activateReticle("Widgets go to shipping, not into part slots.");
				}
				else if (currentlyHeldObject.GetComponent<GarbageScript>())
				{
					activateReticle("Garbage needs to be incinerated. It can't go into part slots.");
				}
				else if (currentlyHeldObject.GetComponent<RawMaterialsScript>())
				{
					activateReticle("Raw Materials go into the parts making machines, not the part slots.");
				}
			}
			else
			{
				// With empty hands, the hint shows the slot's state and, when it is empty, which
				// part number it accepts.
				if (hit.transform.gameObject.GetComponent<PartsSlotScript>().slotHasPart())
				{
					activateReticle("It's a part slot, with a part in it already.");
				}
				else
				{
					activateReticle("It's an empty part slot (takes part #" + hit.transform.gameObject.GetComponent<PartsSlotScript>().partRequired + ")");
				}
			}
		}
		else if (Physics.Raycast(ray, out hit, distance, widgetMask))
		{
			currentlyHighlightedObject = hit.transform.gameObject;

			if (!currentlyHeldObject)
			{
				// Locked widgets get a different hint, and the pick-up check in the E handler also
				// refuses them.
				if (!currentlyHighlightedObject.GetComponent<WidgetScript>().isLockedIn())
				{
					activateReticle("Pick up Widget");
				}
				else
				{
					activateReticle("That Widget is locked in for shipping.");
				}
			}
		}
		else if (Physics.Raycast(ray, out hit, distance, widgetShippingMask))
		{
			currentlyHighlightedObject = hit.transform.gameObject;

			if (currentlyHeldObject)
			{
				if (currentlyHeldObject.GetComponent<PartScript>())
				{
					activateReticle("You cannot ship loose parts.");
				}
				else if (currentlyHeldObject.GetComponent<WidgetScript>())
				{
					activateReticle("Put Widget into shipping slot");
				}
				else if (currentlyHeldObject.GetComponent<GarbageScript>())
				{
					activateReticle("You can't ship Garbage.");
				}
				else if (currentlyHeldObject.GetComponent<RawMaterialsScript>())
				{
					activateReticle("You cannot ship raw materials.");
				}
			}
			else
			{
				// With empty hands, the hint reports whether this shipping slot already holds a
				// widget.
				if (currentlyHighlightedObject.GetComponent<WidgetShippingSlotScript>().slotHasWidget())
				{
					activateReticle("That shipping slot has a widget in it.");
				}
				else
				{
					activateReticle("It's an empty shipping slot.");
				}
			}
		}
		else if (Physics.Raycast(ray, out hit, distance, garbageMask))
		{
			currentlyHighlightedObject = hit.transform.gameObject;

			if (!currentlyHeldObject)
			{
				//can pick up garbage
				if (currentlyHighlightedObject.GetComponent<GarbageScript>())
				{
					activateReticle("Pick up garbage (" + currentlyHighlightedObject.GetComponent<GarbageScript>().garbageName + ")");
				}
			}
		}
		else if (Physics.Raycast(ray, out hit, distance, rawMaterialsMask))
		{
			currentlyHighlightedObject = hit.transform.gameObject;

			if (!currentlyHeldObject)
			{
				if (currentlyHighlightedObject.GetComponent<RawMaterialsScript>())
				{
					activateReticle("Grab Raw Material (" + currentlyHighlightedObject.GetComponent<RawMaterialsScript>().getRawMaterialDescription() + ")");
				}
			}
		}
		else if (Physics.Raycast(ray, out hit, distance, rawMaterialSlotMask))
		{
			currentlyHighlightedObject = hit.transform.gameObject;

			if (currentlyHeldObject)
			{
				if (currentlyHeldObject.GetComponent<RawMaterialsScript>())
				{
					// There are two checks in order: first a matching material number, then
					// whether the machine has room. Together they pick one of three hints.
					if (hit.transform.gameObject.GetComponent<RawMaterialSlotScript>().requiredRawMaterial() == currentlyHeldObject.GetComponent<RawMaterialsScript>().rawMaterialNumber)
					{
						if (hit.transform.gameObject.GetComponent<RawMaterialSlotScript>().partMachineHasRawMaterialCapacity())
						{
							activateReticle("Load " + currentlyHeldObject.GetComponent<RawMaterialsScript>().getRawMaterialDescription() + "  into the parts machine.");
						}
						else
						{
							activateReticle("This parts machine can't take any more raw materials right now");
						}
					}
					else
					{
						activateReticle("This raw material does not go in this parts machine. (needs " + hit.transform.gameObject.GetComponent<RawMaterialSlotScript>().requiredRawMaterial() + ", you are holding " + currentlyHeldObject.GetComponent<RawMaterialsScript>().rawMaterialNumber + ")");
					}
				}
				else if (currentlyHeldObject.GetComponent<PartScript>())
				{
					activateReticle("Parts go into the part slots, not the parts making machines.");
				}
				else if (currentlyHeldObject.GetComponent<WidgetScript>())
				{
					activateReticle("Widgets go to shipping, not into the parts making machines.");
				}
				else if (currentlyHeldObject.GetComponent<GarbageScript>())
				{
					activateReticle("Garbage needs to be incinerated. It can't go into the parts making machines.");
				}
			}
			else
			{
				activateReticle("Raw Materials go in here to make parts.");
			}
		}
		else if (Physics.Raycast(ray, out hit, distance, factoryButtonMask))
		{
			currentlyHighlightedObject = hit.transform.gameObject;

			// The button supplies its own hint text, so that text shows whatever is held.
			activateReticle(hit.transform.gameObject.GetComponent<FactoryButtonScript>().getButtonInteractionString());
		}
		else
		{
			// Nothing is in reach, so the highlight is cleared and E throws any held item instead
			// of acting on an old target.
			currentlyHighlightedObject = null;
			deactivateReticle();
		}

		// The E handler acts on the highlight chosen above in this same frame.
		if (Input.GetKeyDown(KeyCode.E)) //interact
		{
			if (currentlyHeldObject) //hands are full
			{
				if (currentlyHighlightedObject) //someone is highlighted
				{
					if (currentlyHighlightedObject.GetComponent<PartsSlotScript>()) //put a part into a part slot
					{
						// The && short-circuits, so takePart is only called when a part is held.
						// Its true result admits the part, which is then snapped to the slot,
						// frozen as kinematic and given a solid collider again.
						if (currentlyHeldObject.GetComponent<PartScript>() && currentlyHighlightedObject.GetComponent<PartsSlotScript>().takePart(currentlyHeldObject.GetComponent<PartScript>().partNumber)) //if it's the right part and the slot is open
						{
							currentlyHeldObject.transform.position = currentlyHighlightedObject.transform.position;
							currentlyHeldObject.transform.rotation = currentlyHighlightedObject.transform.rotation;
							currentlyHeldObject.GetComponent<Rigidbody>().isKinematic = true;
							currentlyHeldObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
							currentlyHeldObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
							currentlyHeldObject.GetComponent<Collider>().isTrigger = false;
							currentlyHeldObject.GetComponent<PartScript>().lockPartIn();
							// Setting the parent keeps the world pose just assigned, so the part
							// stays at the slot and moves with it afterward.
							currentlyHeldObject.transform.parent = currentlyHighlightedObject.transform;

							// Clearing the hand stops the follow step at the end of Update from
							// pulling the part back to the hold point.
							currentlyHeldObject = null;
						}
					}
					else if (currentlyHighlightedObject.GetComponent<WidgetShippingSlotScript>()) //put a widget into a shipping slot
					{
						if (currentlyHeldObject.GetComponent<WidgetScript>() && currentlyHighlightedObject.GetComponent<WidgetShippingSlotScript>().takeWidget(currentlyHeldObject.GetComponent<WidgetScript>().widgetNumber)) //if it's the right widget and the slot is open
						{
							currentlyHeldObject.transform.position = currentlyHighlightedObject.transform.position;
							currentlyHeldObject.transform.rotation = currentlyHighlightedObject.transform.rotation;
							currentlyHeldObject.GetComponent<Rigidbody>().isKinematic = true;
							currentlyHeldObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
							currentlyHeldObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
							currentlyHeldObject.GetComponent<Collider>().isTrigger = false;
							// The slot object is handed to the widget. Picking the widget up later
							// calls removeWidgetFromItsShippingSlot when widgetIsInShippingSlot
							// reports true.
							currentlyHeldObject.GetComponent<WidgetScript>().putWidgetInShippingSlot(currentlyHighlightedObject);

							currentlyHeldObject = null;
							// Clears the label at once, though the next frame's raycasts write it
							// again anyway.
							deactivateReticle();
						}
					}
					else if (currentlyHighlightedObject.GetComponent<RawMaterialSlotScript>()) //put a raw material into a machine
					{
						if (currentlyHeldObject.GetComponent<RawMaterialsScript>() && currentlyHighlightedObject.GetComponent<RawMaterialSlotScript>().takeMaterial(currentlyHeldObject.GetComponent<RawMaterialsScript>().rawMaterialNumber)) //if it's the right material and the slot is open
						{
							currentlyHeldObject.transform.position = currentlyHighlightedObject.transform.position;
							currentlyHeldObject.transform.rotation = currentlyHighlightedObject.transform.rotation;
							// Unlike parts and widgets, loaded raw material is left non-kinematic,
							// so physics moves it again from the slot's pose after consumeMaterial
							// is called.
							currentlyHeldObject.GetComponent<Rigidbody>().isKinematic = false;
							currentlyHeldObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
							currentlyHeldObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
							currentlyHeldObject.GetComponent<Collider>().isTrigger = false;
							currentlyHeldObject.GetComponent<RawMaterialsScript>().consumeMaterial();

							currentlyHeldObject = null;
							deactivateReticle();
						}
					}
					else
					{
						//you clicked on something else somehow -- just throw the thing in your hands
						currentlyHeldObject.transform.position = throwObjectPosition.transform.position;
						currentlyHeldObject.transform.rotation = throwObjectPosition.transform.rotation;
						currentlyHeldObject.GetComponent<Rigidbody>().isKinematic = false;
						currentlyHeldObject.GetComponent<Collider>().isTrigger = false;
						currentlyHeldObject.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * partThrowForceImpulse, ForceMode.Impulse);

						currentlyHeldObject = null;
					}
				}
				else
				{
					//you didn't click on anything -- just throw the thing in your hands
					currentlyHeldObject.transform.position = throwObjectPosition.transform.position;
					currentlyHeldObject.transform.rotation = throwObjectPosition.transform.rotation;
					currentlyHeldObject.GetComponent<Rigidbody>().isKinematic = false;
					currentlyHeldObject.GetComponent<Collider>().isTrigger = false;
					currentlyHeldObject.GetComponent<Rigidbody>().AddForce(Camera.main.transform.forward * partThrowForceImpulse, ForceMode.Impulse);

					currentlyHeldObject = null;
				}
			}
			else
			{
				// Pick-ups are tried in the order part, widget, garbage, raw material. The first
				// match moves the highlight into the hand, zeroes its motion, makes the body
				// kinematic and turns the collider into a trigger, so the carried item passes
				// through geometry instead of pushing it.
				if (currentlyHighlightedObject
					&& currentlyHighlightedObject.GetComponent<PartScript>()
					&& !currentlyHighlightedObject.GetComponent<PartScript>().isLockedIn()) //pick up an unlocked part
				{
					currentlyHeldObject = currentlyHighlightedObject;
					// Clearing the highlight here stops the button check below from also firing on
					// the same press.
					currentlyHighlightedObject = null;

					currentlyHeldObject.GetComponent<Rigidbody>().isKinematic = true;
					currentlyHeldObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
					currentlyHeldObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
					currentlyHeldObject.GetComponent<Collider>().isTrigger = true;
				}
				else if (currentlyHighlightedObject
					&& currentlyHighlightedObject.GetComponent<WidgetScript>()
					&& !currentlyHighlightedObject.GetComponent<WidgetScript>().isLockedIn()) //pick up an unlocked widget
				{
					currentlyHeldObject = currentlyHighlightedObject;
					currentlyHighlightedObject = null;

					currentlyHeldObject.GetComponent<Rigidbody>().isKinematic = true;
					currentlyHeldObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
					currentlyHeldObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
					currentlyHeldObject.GetComponent<Collider>().isTrigger = true;

					// Picking up a widget that sits in a shipping slot also detaches it from that
					// slot through its own script.
					if (currentlyHeldObject.GetComponent<WidgetScript>().widgetIsInShippingSlot())
					{
						currentlyHeldObject.GetComponent<WidgetScript>().removeWidgetFromItsShippingSlot();
					}

				}
				else if (currentlyHighlightedObject
					&& currentlyHighlightedObject.GetComponent<GarbageScript>()
					&& !currentlyHighlightedObject.GetComponent<GarbageScript>().isBurning()) //pick up some garbage
				{
					// Garbage that is burning cannot be picked up.
					currentlyHeldObject = currentlyHighlightedObject;
					currentlyHighlightedObject = null;

					currentlyHeldObject.GetComponent<Rigidbody>().isKinematic = true;
					currentlyHeldObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
					currentlyHeldObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
					currentlyHeldObject.GetComponent<Collider>().isTrigger = true;
				}
				else if (currentlyHighlightedObject
						 && currentlyHighlightedObject.GetComponent<RawMaterialsScript>()
						 && !currentlyHighlightedObject.GetComponent<RawMaterialsScript>().isConsumed()) //pick up raw materials
				{
					// Raw material that reports itself consumed cannot be picked up again.
					currentlyHeldObject = currentlyHighlightedObject;
					currentlyHighlightedObject = null;

					currentlyHeldObject.GetComponent<Rigidbody>().isKinematic = true;
					currentlyHeldObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
					currentlyHeldObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
					currentlyHeldObject.GetComponent<Collider>().isTrigger = true;
				}

				// This is reached only with empty hands, and it fires only when no pick-up above
				// has cleared the highlight.
				if (currentlyHighlightedObject
					&& currentlyHighlightedObject.GetComponent<FactoryButtonScript>()) //press a factory button
				{
					currentlyHighlightedObject.GetComponent<FactoryButtonScript>().activateButton();
				}
			}
		}

		if (currentlyHeldObject)
		{
			// Position snaps to the hold point, while rotation closes a quarter of the remaining
			// angle each frame. An item 90 degrees off becomes 67.5 degrees off after one frame
			// and about 50.6 after two, so it eases into the hold point's orientation.
			currentlyHeldObject.transform.position = heldObjectPosition.position;
			currentlyHeldObject.transform.rotation = Quaternion.Slerp(currentlyHeldObject.transform.rotation, heldObjectPosition.rotation, 0.25f);
		}

		if (Input.GetKeyDown(KeyCode.P))
		{
			// These are debug keys: P and O log the FactoryManager's two completion checks,
			// finding it by name on each press.
			Debug.Log("Do all part slots have parts?: " + GameObject.Find("FactoryManager").GetComponent<FactoryManagerScript>().doAllPartSlotsHaveParts());
		}

		if (Input.GetKeyDown(KeyCode.O))
		{
			Debug.Log("Do all shipping slots have widgets?: " + GameObject.Find("FactoryManager").GetComponent<FactoryManagerScript>().doAllShippingSlotsHaveWidgets());
		}
	}

	/// <summary>
	/// Every hint in Update goes through here, including refusal messages, so an active reticle
	/// does not by itself mean that E will succeed.
	/// </summary>
	void activateReticle(string label)
	{
		reticle.GetComponent<Image>().overrideSprite = reticleActive;
		interactionLabel.GetComponent<Text>().text = label;
	}

	/// <summary>
	/// Restores the idle sprite and empties the label, so no hint shows when nothing is in reach.
	/// </summary>
	void deactivateReticle()
	{
		reticle.GetComponent<Image>().overrideSprite = reticleInactive;
		interactionLabel.GetComponent<Text>().text = string.Empty;
	}
}
