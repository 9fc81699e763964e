/*
 * Three outcomes of an avatar upload, read from GetRetAnswer_SendAvatarData.
 */
namespace VorbestellAPP;

public enum Answer_SendAvatarData
{
    OK,
    AUTHORIZATION_ERROR,
    UNKNOWN_ERROR,
}
