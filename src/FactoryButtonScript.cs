using UnityEngine;

// All factory buttons must have a collider so they can be clicked on
[RequireComponent(typeof(Collider))]
public abstract class FactoryButtonScript : MonoBehaviour
{
    [Tooltip("String to reflect current interaction with button given its state")]
    public string currentInteractionString = "DEFAULT CURRENT FACTORY BUTTON INTERACTION STRING";

    // Use this for initialization
    public virtual void Awake()
    {
        // Moves every button onto the FactoryButtons layer so clicks can be filtered by layer; the
        // layer must exist in the project.
        gameObject.layer = LayerMask.NameToLayer("FactoryButtons");
    }

    public virtual void Start()
    {
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}

    public virtual void activateButton()
    {
    }

    public string getButtonInteractionString()
    {
        return currentInteractionString;
    }
}
