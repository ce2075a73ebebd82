/*
 * Body armor piece whose hit and break behaviour comes unchanged from BaseArmor.
 */
using UnityEngine;

public class BodyArmor : BaseArmor {

}
