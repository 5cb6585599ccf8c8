using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// 市長マークの課金。BuyConsumable asks the store; only a completed purchase of the mayor mark that
/// the store reports is granted, through menu_iap.mayor_mark_payment.
/// </summary>
public class iap_cont : MonoBehaviour, IDefaultInAppPurchaseProcessor {

	public	const	string	PRODUCT_MAYOR="mayor_mark";

	public	static	iap_cont	inst;

	// The app's own key stands here, like main_cont's ad unit id.
	public	string	AndroidPublicKey{
		get{ return "YOUR_ANDROID_PUBLIC_KEY"; }
		}

	void Start () {
		inst=this;
		}

	public	void	BuyConsumable(){
		Store.Purchase(PRODUCT_MAYOR,this);
		}

	public	bool	IsValidPurchase(string sku){
		return sku==PRODUCT_MAYOR;
		}

	public	void	ProcessCompletedInAppPurchase(IInAppPurchaseResult result){
		if(!IsValidPurchase(result.ProductId)){
			return;
			}
		menu_iap.inst.mayor_mark_payment();
		result.FinishPurchase();
		}
	}
