/// <summary>
/// Names the four limbs an attack can come from: both hands and both feet.
/// </summary>
public enum eAttackLimb
{
    LeftHand,
    RightHand,
    LeftFoot,
    RightFoot
}
