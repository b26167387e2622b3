/*
 * Plays a portal's opening effect and then destroys the portal's object. The effect is spawned at
 * world z -1 and parented to the portal, since z minus (z + 1) is always -1. After one second the
 * hierarchy root is moved to z 0 and the effect is put back at local z -1. The object is destroyed
 * only after the effect has removed itself.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class EntryPortalController : MonoBehaviour
{

    public GameObject itsEffect;

    public IEnumerator OpenPortal()
    {
        Transform theTransform = null;
        GameObject theEffectInstance = null;

        theTransform = transform;
        theEffectInstance = Instantiate(itsEffect, theTransform.position - (Vector3.forward * (theTransform.position.z + 1)), Quaternion.identity);
        theEffectInstance.transform.parent = theTransform;

        yield return new WaitForSeconds(1);
        theTransform.root.position = new Vector3(theTransform.root.position.x, theTransform.root.position.y, 0);
        theEffectInstance.transform.localPosition = new Vector3(theEffectInstance.transform.localPosition.x, theEffectInstance.transform.localPosition.y, -1);
        yield return new WaitForSeconds(0.95f);

        // Polls each frame until the effect instance has been destroyed by some other code.
        while (theEffectInstance)
            yield return null;

        Destroy(gameObject);
    }

}
