// The store panel of the scenes (levels, game): four goods, restore, share, toast.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Prefabs {
	public static Store store(Transform canvas) {
		Store s = Build.add<Store>(Build.obj("Store", canvas));
		// Index 0 is the background and index 1 the panel that holds the goods, titles and
		// buttons.
		s.storeEles = new List<FadeAni> { Build.fade("StoreBg", s.transform), Build.fade("StorePanel", s.transform) };
		Transform panel = s.storeEles[1].transform;
		s.title = Build.text("StoreTitle", panel);
		s.info = Build.text("StoreInfo", panel);
		s.countText = Build.text("StoreCount", panel);
		Transform item1 = Build.obj("StoreItem1", panel).transform;
		s.buy1 = Build.text("Buy1", item1);
		s.price1 = Build.text("Price1", item1);
		// Only items 1 and 3 carry a video button and an "Off" image. Both start hidden.
		s.rewardedVideoBtnInHintItem = Build.obj("StoreHintVideoBtn", item1, false);
		s.hintItemInvalidStatusImg = Build.image("StoreHintVideoOff", item1, false).gameObject;
		Transform item2 = Build.obj("StoreItem2", panel).transform;
		// Items are stacked 120 canvas units apart in the panel's space, at y = 0, -120, -240 and
		// -360.
		item2.localPosition = new Vector3(0, -120, 0);
		s.buy2 = Build.text("Buy2", item2);
		s.price2 = Build.text("Price2", item2);
		Transform item3 = Build.obj("StoreItem3", panel).transform;
		item3.localPosition = new Vector3(0, -240, 0);
		s.buy3 = Build.text("Buy3", item3);
		s.price3 = Build.text("Price3", item3);
		s.rewardedVideoBtnInBackItem = Build.obj("StoreBackVideoBtn", item3, false);
		s.backItemInvalidStatusImg = Build.image("StoreBackVideoOff", item3, false).gameObject;
		Transform item4 = Build.obj("StoreItem4", panel).transform;
		item4.localPosition = new Vector3(0, -360, 0);
		s.buy4 = Build.text("Buy4", item4);
		s.price4 = Build.text("Price4", item4);
		s.restoreText = Build.text("RestoreText", Build.obj("RestoreBtn", panel).transform);
		s.shareText = Build.text("ShareText", Build.obj("ShareBtn", panel, false).transform);
		s.rewardVideoBtn = Build.obj("RewardVideoBtn", panel, false);
		s.removeAdsBtn = Build.obj("RemoveAdsBtn", panel, false);
		// The toast is a text fade, so GetComponent<Text> finds it. It sits beside the panel under
		// Store, not inside the panel.
		s.toast = Build.fade("StoreToast", s.transform, true).GetComponent<Text>();
		return s;
	}
}
