/*
 * Opens the roulette window on start and hands it the hero list set in the inspector through its
 * parameter callback.
 */
using BRINOLIO.Database;
using BRINOLIO.UI.Mobile.Multiplayer.Roulette;
using UnityEngine;
using UnityEngine.UI.Windows;
using UnityEngine.UI.Windows.Types;

public class RouletteTest : MonoBehaviour {

	public HeroInfo[] heroInfosTest;

	void Start () {
		
		WindowSystem.Show<RouletteScreen>((x) => {
			
			x.OnParametersPass(this.heroInfosTest);
            
        });

	}

}
