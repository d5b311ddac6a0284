/*
 * Implements IBehaviourComponentFactory by adding the concrete component for each abstract
 * behaviour to the given GameObject and returning it typed as its abstract base. Every method
 * returns the result of AddComponent, so each call attaches a new component to that object.
 * ComponentFactoryStarterBehaviour sets this as BehaviourComponentFactory.Instance on Awake, so
 * QCAR behaviours created through that factory are the concrete classes defined here.
 */
using UnityEngine;

public class VuforiaBehaviourComponentFactory : IBehaviourComponentFactory
{
	#region MONOBEHAVIOUR_FACTORY_METHODS
	
	public MaskOutAbstractBehaviour AddMaskOutBehaviour(GameObject gameObject)
	{
		return gameObject.AddComponent<MaskOutBehaviour>();
	}
	
	public VirtualButtonAbstractBehaviour AddVirtualButtonBehaviour(GameObject gameObject)
	{
		return gameObject.AddComponent<VirtualButtonBehaviour>();
	}

    public TurnOffAbstractBehaviour AddTurnOffBehaviour(GameObject gameObject)
	{
		return gameObject.AddComponent<TurnOffBehaviour>();
	}

    public ImageTargetAbstractBehaviour AddImageTargetBehaviour(GameObject gameObject)
	{
		return gameObject.AddComponent<ImageTargetBehaviour>();
	}

    public MarkerAbstractBehaviour AddMarkerBehaviour(GameObject gameObject)
	{
		return gameObject.AddComponent<MarkerBehaviour>();
	}

    public MultiTargetAbstractBehaviour AddMultiTargetBehaviour(GameObject gameObject)
	{
		return gameObject.AddComponent<MultiTargetBehaviour>();
	}

    public CylinderTargetAbstractBehaviour AddCylinderTargetBehaviour(GameObject gameObject)
	{
		return gameObject.AddComponent<CylinderTargetBehaviour>();
	}

    public WordAbstractBehaviour AddWordBehaviour(GameObject gameObject)
	{
		return gameObject.AddComponent<WordBehaviour>();
	}
	
	#endregion // MONOBEHAVIOUR_FACTORY_METHODS
}
