/// <summary>
/// Adds nothing to Challenge; its constructor passes all six arguments unchanged to the base
/// constructor.
/// </summary>
public class ChallengeEditorHelper : Challenge
{
    public ChallengeEditorHelper(ChallengeType type, ChallengeTier tier, string nameId, string titleId, string msgId, string rewardId)
        : base(type, tier, nameId, titleId, msgId, rewardId)
    {
    }
}
