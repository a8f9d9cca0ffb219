/*
 * A board or tray cell. It holds its index, its outermost item, and a child ItemContainer that is
 * created on demand and can be destroyed.
 */
using UnityEngine;

public class Grid : MonoBehaviour {
	public enum GridType { PlayBoard, worked }

	public int indexXInBoard;
	public int indexYInBoard;
	public Item item;
	public GridType type;

	public void setPositionHintVisiable(bool visiable) {
		transform.Find("PositionHint").gameObject.SetActive(visiable);
	}

	public Transform getItemContainer() {
		Transform container = transform.Find("ItemContainer");
		if (container == null) {
			container = new GameObject("ItemContainer").transform;
			container.SetParent(transform);
			container.localPosition = Vector3.zero;
		}
		return container;
	}

	public void deleteItemContainer() {
		Transform container = transform.Find("ItemContainer");
		if (container != null) {
			// Detaching first stops a later Find from returning the container before Destroy takes
			// effect at the end of the frame.
			container.SetParent(null);
			Destroy(container.gameObject);
		}
	}
}
