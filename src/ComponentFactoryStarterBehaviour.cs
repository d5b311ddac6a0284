/*
 * Installs the Vuforia behaviour factory on Awake, before QCAR adds any components.
 */
using UnityEngine;

public class ComponentFactoryStarterBehaviour : MonoBehaviour {
    private void Awake() {
        BehaviourComponentFactory.Instance = new VuforiaBehaviourComponentFactory();
    }
}
