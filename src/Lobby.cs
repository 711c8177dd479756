/*
 * Stores this component in a static field at startup, creates a new Location, then advances that
 * location's movement processing every frame.
 */
using UnityEngine;

public class Lobby : MonoBehaviour
{
	
    public Location CurrentLocation;
    public static Lobby self;
    public VisualEuipment Doll;
    public BodyCustom bodyCustom;
    public Transform CameraCenter;
    public GameObject BattleControls;
    public GameObject DressingRoom;
    int[] BattleResult;
	
    void Start()
    {
        self = this;
        CurrentLocation = new Location();
    }
    void OnEnable()
    {
    }

    void OnGUI()
    {
    }

    void Update()
    {
        // Start runs before the first Update, so CurrentLocation is already set here.
        CurrentLocation.ProcessingMovements();
    }  
}
