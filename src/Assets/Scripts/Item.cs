/*
 * Builds flowers as chains of Item objects, outermost first, each linked by innerItem to the ring
 * inside it. create makes a GameObject with a SpriteRenderer at the given sorting order and an
 * Item. It then places a clone of FlowerAniResRef's flower prefab under it and starts that ring's
 * bloom. createFlower stacks these from the innermost type outwards. FlowerAniResRef.instance must
 * exist before either method is called.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// one ring of a flower; innerItem is the ring inside it. ring: 0 Outter, 1 Middle, 2 Inner.
/// </summary>
public class Item : MonoBehaviour {
	public ItemType type;
	public Item innerItem;
	public Flower itemFlower;
	public int ring;

	public int getItemCount() {
		// Counts by recursing down the inner chain, so a flower with three rings gives 3.
		return innerItem == null ? 1 : innerItem.getItemCount() + 1;
	}

	public void onCancelSelectItemInSelector() {
		for (Item item = this; item != null; item = item.innerItem) {
			item.itemFlower.setFlowerOrder(16);
		}
	}

	// a flower of the types, outermost first, in the container
	public static Item createFlower(Transform container, List<ItemType> types, int order) {
		Item item = null;
		// Built innermost first so each ring can take the one inside it as inner. For [Red, Blue,
		// Green], Green gets ring 2, Blue ring 1 and Red ring 0, and the Red item is returned.
		for (int i = types.Count - 1; i >= 0; i--) {
			item = create(container, types[i], item, i, order, false);
		}
		return item;
	}

	public static Item create(Transform container, ItemType type, Item inner, int ring, int order, bool isBack) {
		FlowerAni.FlowerType flowerType = (FlowerAni.FlowerType)type;
		GameObject go = new GameObject(flowerType.ToString());
		go.transform.SetParent(container);
		go.transform.localPosition = Vector3.zero;
		go.AddComponent<SpriteRenderer>().sortingOrder = order;
		Item item = go.AddComponent<Item>();
		item.type = type;
		item.innerItem = inner;
		item.ring = ring;
		GameObject flower = Instantiate(FlowerAniResRef.instance.flowerPrefs, container.position, Quaternion.identity);
		flower.transform.SetParent(go.transform);
		flower.transform.localPosition = Vector3.zero;
		flower.SetActive(true);
		item.itemFlower = flower.GetComponent<Flower>();
		item.itemFlower.destroyItemOnFlowerDissapear = true;
		// Ring 0 blooms the outer layer and ring 1 the middle; any other value, including numbers
		// above 2, blooms the inner layer.
		if (ring == 0) {
			item.itemFlower.outterBloom(flowerType, isBack);
		} else if (ring == 1) {
			item.itemFlower.middleBloom(flowerType, isBack);
		} else {
			item.itemFlower.innerBloom(flowerType, isBack);
		}
		return item;
	}
}
