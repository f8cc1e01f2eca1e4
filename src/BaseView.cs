/*
 * Empty virtual Unity message methods that derived views can override.
 */
using UnityEngine;

public class BaseView : MonoBehaviour
{
	public virtual void Start() { }

	public virtual void OnEnable() { }

	public virtual void OnDisable() { }

	public virtual void Update() { }
}
