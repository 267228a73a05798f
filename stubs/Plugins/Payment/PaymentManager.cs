// Stand-in for the billing plug-in (DORVARA.Payment): PaymentManager, IPaymentService, Item and the
// Tencent pay services the game is initialised with. No store is reached: every purchase is
// answered as unpaid, later, on the main thread (as a store's answer would come). Only a test may
// make purchases pay, by setting PaymentManager.TestPaysNextPurchases itself.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DORVARA.Payment {
	/// <summary>A pay service the manager is initialised with.</summary>
	public interface IPaymentService {
		/// <summary>The name the service was created with, for the log.</summary>
		string Name { get; }
	}

	/// <summary>A bought item, as handed to the success callback.</summary>
	public class Item {
		public Item(string itemId, string title) {
			ItemId = itemId;
			Title = title;
		}

		public string ItemId { get; private set; }
		public string Title { get; private set; }
	}

	public class PaymentManager {
		static PaymentManager instance;

		/// <summary>
		/// For tests only: while true, purchases pay. Nothing in the game, the host or a setting
		/// sets it; a test sets it and clears it again.
		/// </summary>
		public static bool TestPaysNextPurchases = false;

		object config;
		IPaymentService service;

		PaymentManager(object config, IPaymentService service) {
			this.config = config;
			this.service = service;
		}

		/// <summary>
		/// Sets up the manager with the game's item table (OfflinePaymentConfig or PaymentConfig)
		/// and the pay service.
		/// </summary>
		public static void Initialize(object config, IPaymentService service) {
			instance = new PaymentManager(config, service);
			Debug.Log("[Payment] initialised with " + (service == null ? "no service" : service.Name));
		}

		/// <summary>The manager; before Initialize, one with no service, whose purchases fail.</summary>
		public static PaymentManager Instance {
			get {
				if (instance == null) {
					instance = new PaymentManager(null, null);
				}
				return instance;
			}
		}

		/// <summary>
		/// Starts a purchase. One of the callbacks runs at the start of a later frame: fail with the
		/// reason (always, unless a test set TestPaysNextPurchases), or success with the item.
		/// </summary>
		public void BuyItem(string itemId, Action<Item> success, Action<string> fail) {
			Debug.Log("[Payment] buy " + itemId);
			bool pays = TestPaysNextPurchases && service != null;
			string title = TitleOf(itemId);
			EngineHost.RunOnMainThread(() => {
				if (pays) {
					Debug.Log("[Payment] paid " + itemId);
					if (success != null) {
						success(new Item(itemId, title));
					}
				} else {
					string reason = service == null ? "payment service not initialised" : "not paid: no store on this device";
					Debug.Log("[Payment] " + itemId + " " + reason);
					if (fail != null) {
						fail(reason);
					}
				}
			});
		}

		/// <summary>The item's title from the item table, or its id when the table lacks it.</summary>
		string TitleOf(string itemId) {
			IItemIds table = config as IItemIds;
			if (table != null) {
				List<ItemInfo> infos = table.GetItemInfo();
				if (infos != null) {
					foreach (ItemInfo info in infos) {
						if (info != null && info.ItemId == itemId && info.ItemBaseInfo != null) {
							return info.ItemBaseInfo.Title;
						}
					}
				}
			}
			return itemId;
		}
	}
}

namespace DORVARA.Payment.Services {
	/// <summary>Tencent's offline (carrier) pay service.</summary>
	public class TencentOfflinePayService : IPaymentService {
		string name;
		string offerId;
		string gameName;

		public TencentOfflinePayService(string name, string offerId, string gameName) {
			this.name = name;
			this.offerId = offerId;
			this.gameName = gameName;
		}

		public string Name {
			get { return name; }
		}

		/// <summary>
		/// The pay company the offline service bills through, used by the game as its channel
		/// name. The stand-in has no carrier to ask, so it names itself.
		/// </summary>
		public static string PayCompany() {
			return "tencent_offline";
		}
	}

	/// <summary>Tencent's online pay service.</summary>
	public class TencentPayService : IPaymentService {
		string name;
		string userId;
		string version;

		public TencentPayService(string name, string userId, string version) {
			this.name = name;
			this.userId = userId;
			this.version = version;
		}

		public string Name {
			get { return name; }
		}
	}
}
