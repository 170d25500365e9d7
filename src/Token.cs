/*
 * Token types, hint directions and per-token data; Configure sets a token's type and derives its
 * sprite name as the lower-case enum name, so Token2 gives "token2".
 */
using UnityEngine;

public enum TipoToken
{
    Token1,
    Token2,
    Token3,
    Token4,
    Token5
}

public enum HintArrowDirection
{
    Left,
    Right,
    Up,
    Down
}

[System.Serializable]
public class TokenInfo
{
    public TipoToken Type;
    public string TokenSprite;

    public void Configure(TipoToken type)
    {
        Type = type;
        TokenSprite = type.ToString().ToLower();
    }
}

public class Token : MonoBehaviour
{
    public TokenInfo Info;
    public tk2dSprite tokenSprite;
    public bool Blocked;
}
