/*
 * Builds the player's visible outfit from the stored outfit id and fits optional armor over it,
 * then uses up that armor over two hits. Refresh instantiates the outfit and places the helmet and
 * body armor on the head and body parts. SetOutfit destroys the current outfit before it stores
 * the new id and refreshes. BreakArmors is called once per hit and tracks how many armor pieces
 * remain.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerOutfitController : MonoBehaviour
{
    //Instantiated objects to put outfit
    public Transform OutfitsParent;

    public GameObject objBodyArmor;
    public GameObject objHelmet;

    public Outfit myOutfit;
    #region armor

    public bool isArmorOn;
    bool isBreaking = false;
    int armorCount = 2;
    #endregion Armor

    private void Start()
    {
        Initialize();
    }
    private void Initialize()
    {
        Refresh();
    }

    public void Refresh()
    {
        //check current setting
        int outfitId = CommonPlayerSettings.instance.GetPlayerOutfitId();//outfit
        GameObject obj = Instantiate(CommonPlayerOutfits.instance.Outfits[outfitId].Prefab, OutfitsParent);
        myOutfit = obj.GetComponent<Outfit>();
        obj.transform.localPosition = Vector3.zero;

        if (CommonPlayerSettings.instance.GetPlayerArmorState() == true)
        {
            isArmorOn = true;
            armorCount = 2;
            objHelmet.SetActive(true);
            // The helmet takes the head part's world x and y but keeps its own z, so its draw
            // depth does not change.
            Vector3 pos = myOutfit.GetHeadSpriteRenderer().transform.position;
            pos.z = objHelmet.transform.position.z;
            objHelmet.transform.position = pos;
            objBodyArmor.SetActive(true);
            pos = myOutfit.GetBodySpriteRenderer().transform.position;
            pos.z = objBodyArmor.transform.position.z;
            objBodyArmor.transform.position = pos;
        }
        else
        {
            isArmorOn = false;
            objHelmet.SetActive(false);
            objBodyArmor.SetActive(false);
        }
    }
    public void SetOutfit(int outfitId)
    {
        if(myOutfit != null)
        {
            Destroy(myOutfit.gameObject);
        }
        CommonPlayerSettings.instance.SetPlayerOutfitId(outfitId);
        Refresh();
    }
    /// <summary>
    /// Only toggles the armor visuals; isArmorOn and the remaining count are left as they are.
    /// </summary>
    public void SetArmorArmor(bool state)
    {
        objBodyArmor.SetActive(state);
        objHelmet.SetActive(state);
    }

    #region ARMOR BREAK
    public void BreakArmors(float direction)
    {
        if(isBreaking == false)
        {
            armorCount--;
            // The first hit (count 2 to 1) breaks the helmet and keeps isArmorOn true; the second
            // (1 to 0) breaks the body armor and clears isArmorOn.
            if (armorCount == 1)
            {
                objHelmet.GetComponent<BaseArmor>().HitArmor(100, direction);
                StartCoroutine(IBreak(true));
            }
            else if (armorCount == 0)
            {
                objBodyArmor.GetComponent<BaseArmor>().HitArmor(100, direction);
                StartCoroutine(IBreak(false));
            }
            EffectCreator.instance.CreateBodyArmorHit(transform.position);
            // Until IBreak finishes 0.25 s later, further hits are ignored here while isArmorOn
            // stays true, so those hits are absorbed without using up armor.
            isBreaking = true;
        }
    }
    IEnumerator IBreak(bool endArmorState)
    {
        yield return new WaitForSeconds(0.25f);
        isArmorOn = endArmorState;
        isBreaking = false;
        yield return null;
    }
    #endregion BREAK
}
