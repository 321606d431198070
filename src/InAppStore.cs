/*
 * Lays out store button rectangles scaled to the screen, starts GoogleIAB and queries four product
 * ids, then watches each left mouse press for hits on four GUITexture buttons while the store
 * scene object is active. Awake stores the instance in a static field. Start sets the static flags
 * but1–but4 to true. For buttons 1 and 2 those flags gate the click; for buttons 3 and 4 they
 * choose between purchasing and consuming.
 */
using UnityEngine;


public class InAppStore : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it holds whichever instance woke last and lets other classes reach it
	/// without a reference.
	/// </summary>
	public static InAppStore iap;
	public GUISkin mySkin;
	public GameObject storeSceneGO;
	Rect rectBuyButton_1;
	Rect rectBuyButton_2;
	Rect rectBuyButton_3;
	Rect rectBuyButton_4;

	Rect rectLableCoinsButton_1;
	Rect rectLableCoinsButton_2;
	Rect rectLableCoinsButton_3;

	Rect rectBackButton;
	Rect rectNextButton;

	public static bool but1;
	public static bool but2;
	public static bool but3;
	public static bool but4;

	float screenH;
	float screenW;

	float ButtonWidth;
	float ButtonHeight;
	public GameObject button1, button2, button3, button4;

	public GUITexture button1Tex, button2Tex, button3Tex, button4Tex;

	float gap;
	void Awake()
	{
		iap = this;
	}

	void Start ()
	{
		
		screenH = Screen.height;
		screenW = Screen.width;

		but1 = true;
		but2 = true;
		but3 = true;
		but4 = true;

		// Width and height both scale with screen width, keeping a 2:1 shape; a 1920-wide screen
		// gives 230.4 by 115.2.
		ButtonWidth = 0.12f*screenW;
		ButtonHeight = 0.06f*screenW;
		// Row spacing scales with screen height instead; 1080 tall gives 162.
		gap = screenH*0.15f;

		// Half the width is subtracted so buttons centre on 80% of the screen: at 1920x1080, x =
		// 1420.8 and the rows sit at y 345.6, 507.6, 669.6 and 831.6.
		float buyButtonX = screenW*0.8f-ButtonWidth/2;
		float buyButtonY = screenH*0.32f;

		rectBuyButton_1 = new Rect (buyButtonX, buyButtonY, ButtonWidth, ButtonHeight);
		rectBuyButton_2 = new Rect (buyButtonX, buyButtonY+gap, ButtonWidth, ButtonHeight);
		rectBuyButton_3 = new Rect (buyButtonX, buyButtonY+2*gap, ButtonWidth, ButtonHeight);
		rectBuyButton_4 = new Rect (buyButtonX, buyButtonY+3*gap, ButtonWidth, ButtonHeight);

		// 2*(ButtonWidth/2.5) puts these 0.8 button widths below 65% or 70% of the height.
		rectBackButton = new Rect (screenW*0.03f, screenH*0.65f+2*(ButtonWidth/2.5f), ButtonWidth, ButtonHeight);
		rectNextButton = new Rect (screenW-ButtonWidth-screenW*0.03f, screenH*0.7f+2*(ButtonWidth/2.5f), ButtonWidth, ButtonHeight);

		float lableCoinsW = screenW*0.6f;
		float lableCoinsH = screenH*0.045f;
		float lableCoinsX = screenW*0.07f;  
		float lableCoinsY = screenH*0.04f;
	
		rectLableCoinsButton_1 = new Rect (lableCoinsX, lableCoinsY, lableCoinsW, lableCoinsH);

		string strRsa = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
		// Initialised before queryInventory, which depends on the billing service being set up.
		GoogleIAB.init(strRsa);
		string[] skus = { "com.nordaro.cricketplay.unlock2020", "com.nordaro.cricketplay.unlock5050", "com.nordaro.cricketplay.powerhitpack1", "com.nordaro.cricketplay.powerballpack1" };
		string[] sub = { "com.nordaro.cricketplay.unlock2020", "com.nordaro.cricketplay.unlock5050", "com.nordaro.cricketplay.powerhitpack1", "com.nordaro.cricketplay.powerballpack1" };

		GoogleIAB.queryInventory(skus);

        


    }
	void Update ()
	{

		// Only the press frame counts, so holding the button does not repeat purchases.
		if (Input.GetMouseButtonDown (0)) {
			
			if (but1) {
				// HitTest takes screen pixel coordinates from mousePosition; the activeSelf check
				// keeps a hidden store from reacting.
				if (storeSceneGO.activeSelf && button1Tex.HitTest (Input.mousePosition)) {
					Debug.Log ("you have clicked bttn 1");
					// Purchase and consume are issued together in the same frame for buttons 1 and
					// 2.
					GoogleIAB.purchaseProduct ("com.nordaro.cricketplay.unlock2020");
					GoogleIAB.consumeProduct ("com.nordaro.cricketplay.unlock2020");
                    
				}
			}
			if (but2) {
				if (storeSceneGO.activeSelf && button2Tex.HitTest (Input.mousePosition)) {
					Debug.Log ("you have clicked bttn 2");
					GoogleIAB.purchaseProduct ("com.nordaro.cricketplay.unlock5050");
					GoogleIAB.consumeProduct ("com.nordaro.cricketplay.unlock5050");
				}

			}
			// The hit is tested before the flag, so this button responds whatever but3 holds.
			if (storeSceneGO.activeSelf && button3Tex.HitTest (Input.mousePosition)) {
				Debug.Log ("you have clicked bttn 3");
				if (but3)
				{ /*not purchased*/
					Debug.Log("PRODUCT 3 HAS NOT BEEN PURCHASED");
					GoogleIAB.purchaseProduct ("com.nordaro.cricketplay.powerhitpack1");
				}
				else
				{
					Debug.Log("PRODUCT 3 HAS BEEN PURCHASED AND WE R COSUMING IT");
					GoogleIAB.consumeProduct("com.nordaro.cricketplay.powerhitpack1");    
				}
			}
			if (storeSceneGO.activeSelf && button4Tex.HitTest (Input.mousePosition)) {
				Debug.Log ("you have clicked bttn 4");
				if (but4)
				{ /*not purchased*/
					Debug.Log("PRODUCT 4 HAS NOT BEEN PURCHASED");
					GoogleIAB.purchaseProduct ("com.nordaro.cricketplay.powerballpack1");
				}
				else
				{
					Debug.Log("PRODUCT 4 HAS BEEN PURCHASED AND WE R COSUMING IT");
					GoogleIAB.consumeProduct("com.nordaro.cricketplay.powerballpack1");    
				}
			}
		}

	}
		


}
