/*
 * Concrete keep-alive component that needs a QCARBehaviour on the same object.
 */
using UnityEngine;

[AddComponentMenu("QCAR/Label/Keep Alive Behaviour")]
[RequireComponent(typeof(QCARBehaviour))]
public class KeepAliveBehaviour : KeepAliveAbstractBehaviour {
}
