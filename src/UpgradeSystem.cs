using UnityEngine;

/// <summary>
/// Upgrade panel of the weapon shop. Shows the selected gun's figures at its stored upgrade index,
/// the bars of that index and of the next one, and the price of the next upgrade.
/// </summary>
public class UpgradeSystem : MonoBehaviour
{
    public MainMenuManager manager;
    public GunSelection gunSelection;

    public void gunChange()
    {
        Gun gun = gunSelection.allGuns[gunSelection.currentGunSelection];
        int index = PlayerPrefHelper.getGunUpgradeIndex(gun.GunName);
        // The last entry of each array is the fully upgraded gun, which fills its bar.
        int last = gun.Capacity.Length - 1;
        bool isUpgradeLeft = index < gun.UpgradesMoney.Length;
        int next = isUpgradeLeft ? index + 1 : index;

        manager.UpgradeGunName.text = gun.GunName;
        manager.capacityValue.text = gun.Capacity[index] + string.Empty;
        manager.ReloadValue.text = gun.ReloadTime[index] + string.Empty;
        manager.StabilityValue.text = gun.Accuracy[index] + string.Empty;

        manager.currentCapacityValueBar.fillAmount = (float)gun.Capacity[index] / gun.Capacity[last];
        manager.nextCapacityValueBar.fillAmount = (float)gun.Capacity[next] / gun.Capacity[last];
        // A shorter reload is better, so the bar grows as the reload time falls.
        manager.currentReloadValueBar.fillAmount = gun.ReloadTime[last] / gun.ReloadTime[index];
        manager.nextReloadValueBar.fillAmount = gun.ReloadTime[last] / gun.ReloadTime[next];
        manager.currentStabilityValueBar.fillAmount = gun.Accuracy[index] / 100f;
        manager.nextStabilityValueBar.fillAmount = gun.Accuracy[next] / 100f;

        manager.UpgradeButton.SetActive(isUpgradeLeft);
        manager.upgradeAmountUi.SetActive(isUpgradeLeft);
        if (isUpgradeLeft)
        {
            manager.upgradeAmount.text = gun.UpgradesMoney[index] + string.Empty;
        }
    }
}
