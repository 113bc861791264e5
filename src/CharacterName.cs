/// <summary>
/// English names that BatchObject marker objects are named after. CharacterManager casts a value by
/// number onto CharacterName, so both enums keep the same order.
/// </summary>
public enum CharacterEngName
{
    MinJi,
    JaDoo,
    Teacher,
    DolDol,
    YunSeok,
    DadFriend,
    BadFriend1,
    BadFriend2
}

/// <summary>
/// charName keys of the characters, in the order of CharacterEngName.
/// </summary>
public enum CharacterName
{
    민지,
    자두,
    선생님,
    돌돌이,
    윤석,
    아빠친구,
    나쁜친구1,
    나쁜친구2
}
