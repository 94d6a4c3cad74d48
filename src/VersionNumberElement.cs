/*
 * Shows the build version as vMAJOR.MINOR.REVISION in this object's text at Awake.
 */
using UnityEngine;
using TMPro;

public class VersionNumberElement : MonoBehaviour
{
    private void Awake()
    {
        GetComponent<TMP_Text>().text = string.Format("v{0}.{1}.{2}",CONST.MAJOR_BUILD,CONST.MINOR_BUILD,CONST.REVISION_BUILD);
    }
}
