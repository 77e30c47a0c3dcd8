using UnityEngine;

/// <summary>
/// Brain of the CPU player for 1 player mode in ENP.
/// Makes specific gameplay driven decisions.
/// </summary>
public class CPUPlayer : MonoBehaviour 
{
    private Transform tr;
    private Transform OpposingPlayerTorso;
    private float DistanceToOpponent;
    public Transform LavaSurface;
    private float LeftCliffXPos = -9.5f;
    private float RightCliffXPos = 9.5f;
    private float Aggressiveness = 0.85f;
    private float Grabberness = 0.55f;
    private float ReactionPossibility = 0.075f;
    private float ChangeTacticsChance = 0.002f;
    private bool IsMovingLeft;
    private bool IsMovingRight;
    private bool WasMovingLeft;
    private bool WasMovingRight;
    private bool IsTryingToGrab;
    private bool IsGrabbingLeftHand;
    private bool IsGrabbingRightHand; 
    private bool IsGrabbingNonCharacterObject;
    private bool FirstDecisionMade;

    // Confusion and stun mechanic
    private float Confusion = 0.005f;        // 0 is calm, 1 is fully confused
    private float ConfusionRecoveryRate = 0.025f;
    /// <summary>
    /// Starts stunned so no random decisions happen until RemoveConfusionOverTime first drains
    /// Confusion to zero and clears the stun.
    /// </summary>
    private bool Stunned = true;

	private void Start () 
    {
        tr = GameMaster.GM.GetPlayer2TorsoRB().transform;
        OpposingPlayerTorso = GameMaster.GM.GetPlayer1TorsoRB().transform;
        DetermineTactics();
	}

    private void Update()
    {
        if (!GameMaster.GM.GetIsTwoPlayerGame())
        {
            RemoveConfusionOverTime();

            // See if we make a decision now
            float InteractionPossibility = ReactionPossibility;

            // CPU has a chance to react if it is on the cliff edge
            if (tr.position.x < LeftCliffXPos + 3f || tr.position.x > RightCliffXPos - 3f)
            {
                // Doubling near the edges makes the CPU react twice as often within 3 units of
                // either cliff, e.g. 0.075 becomes 0.15 per frame.
                InteractionPossibility *= 2f;
            }

            // Make Decision possibility turn true
            if (InteractionPossibility > GetRandomBetweenZeroAndOne() && !Stunned || !FirstDecisionMade)
            {
                // Set here so the forced first decision happens once only.
                if(!FirstDecisionMade) FirstDecisionMade = true;

                // Store previous frame movement
                WasMovingLeft = IsMovingLeft;
                WasMovingRight = IsMovingRight;
                
                // Determine if we change overall tactics
                if (ChangeTacticsChance > GetRandomBetweenZeroAndOne())
                {
                    DetermineTactics();
                }

                // Grab intent is re-rolled on every decision, so Grabberness is the share of
                // decisions that try to grab.
                if(GetRandomBetweenZeroAndOne() < Grabberness)
                {
                    GameMaster.GM.SetP2TryingToGrab(true);
                }
                else
                {
                    GameMaster.GM.SetP2TryingToGrab(false); 
                }

                DistanceToOpponent = GetDistanceToOtherPlayer();

                MakeMovementDecision();
            }
        }
    }

    /// <summary>
    /// Movement is re-applied every physics step from the flags set by the last decision, so the
    /// CPU keeps moving between the rare decisions.
    /// </summary>
    private void FixedUpdate()
    {
        if (!GameMaster.GM.GetIsTwoPlayerGame())
        {
            if (IsMovingLeft)
            {
                // If we were not moving left, rotate to make it faster and more satisfying
                // Only rotate if neither player is grabbing the other
                // and if we are not on level 1
                if (!WasMovingLeft && !GameMaster.GM.IsOnePlayerGrabbingTheOther() 
                    && GameMaster.GM.GetDifficultyLevel() > 1)
                {
                    GameMaster.GM.StartMovingLeftP2();
                }

                GameMaster.GM.AIMoveLeft(false);
            }
            else if (IsMovingRight)
            {
                // If we were not moving right, rotate to make it faster and more satisfying
                // Only rotate if neither player is grabbing the other
                // and if we are not on level 1
                if (!WasMovingRight && !GameMaster.GM.IsOnePlayerGrabbingTheOther() 
                    && GameMaster.GM.GetDifficultyLevel() > 1)
                {
                    GameMaster.GM.StartMovingRightP2();
                }

                GameMaster.GM.AIMoveRight(false);
            }
        }
    }

    /// <summary>
    /// Priority order matters: cliff handling first, then wrestling at lava height, then normal
    /// play inside or outside the 80% comfort zone.
    /// </summary>
    private void MakeMovementDecision()
    {
        if(tr.position.x < LeftCliffXPos || tr.position.x > RightCliffXPos) // if cpu is on the side cliffs
        {
            if (IsOnePlayerGrabbingTheOther())
            {
                TryToWrestleYourselfOnTop();
            }
            else
            {                
                MoveTowardsCenter();
            }
        }
        else if(LavaSurface.position.y > (tr.position.y - 1f) && IsOnePlayerGrabbingTheOther()) // cpu is at lava height
        {
            TryToWrestleYourselfOnTop();
        }
        else //cpu is not at any cliffs or tops
        {
            // If we are grabbing the human, never approach the center
            if(GameMaster.GM.IsP2GrabbingP1() && 
               tr.position.x < RightCliffXPos * 0.8f && tr.position.x > LeftCliffXPos * 0.8f )
            {
                MoveAwayFromCenter();
            }
            else if(tr.position.x < RightCliffXPos * 0.8f && tr.position.x > LeftCliffXPos * 0.8f)
            {
               MoveTowardsOpponent(); 
            }
            else // outside the comfort zone
            {
                if(!IsCPUAboveOpponent())
                {
                    MoveTowardsCenter();
                }
                else
                {
                    MoveTowardsOpponent();
                }
            }
        }
    }

    /// <summary>
    /// Both branches pick the same direction: the CPU always pushes toward the opponent's side
    /// whether it is above or below.
    /// </summary>
    private void TryToWrestleYourselfOnTop()
    {
        if(!IsCPUAboveOpponent()) //If cpu is below opponent
        {
            if(IsCPUOnTheLeftSideOfOpponent())
            {
                MoveRight();
            }
            else
            {
                MoveLeft();
            }
        }
        else // if cpu is above opponent
        {
            if (IsCPUOnTheLeftSideOfOpponent())
            {
                MoveRight();
            }
            else
            {
                MoveLeft();
            }
        }
    }

    private void MoveTowardsCenter()
    {
        if(tr.position.x > 0)
        {
            MoveLeft();
        }
        else
        {
            MoveRight();
        }
    }

    private void MoveAwayFromCenter()
    {
        if (tr.position.x > 0)
        {
            MoveRight();
        }
        else
        {
            MoveLeft();
        }
    }

    private void MoveTowardsOpponent()
    {
        if(OpposingPlayerTorso.position.x < tr.position.x)
        {
            MoveLeft();
        }
        else
        {
            MoveRight();
        }
    }

    private void MoveAwayFromOpponent()
    {
        if (OpposingPlayerTorso.position.x < tr.position.x)
        {
            MoveRight();
        }
        else
        {
            MoveLeft();
        }
    }

    private bool IsCPUAboveOpponent()
    {
        // Ties count as not above.
        if(tr.position.y > OpposingPlayerTorso.transform.position.y)
        {
            return true;
        }

        return false;
    }

    private bool IsCPUOnTheLeftSideOfOpponent()
    {
        if (tr.position.x < OpposingPlayerTorso.transform.position.x)
        {
            return true;
        }

        return false;
    }

    private bool IsOnePlayerGrabbingTheOther()
    {
        return GameMaster.GM.IsOnePlayerGrabbingTheOther();
    }

    /// <summary>
    /// Cliffs are mirrored around x = 0; a negative argument would swap left and right.
    /// </summary>
    public void SetCliffPositions(float cliffPosFromCenter)
    {
        LeftCliffXPos = -cliffPosFromCenter;
        RightCliffXPos = cliffPosFromCenter;
    }


    private float GetRandomBetweenZeroAndOne()
    {
        // The float overload of Random.Range includes both ends, so a chance of 0 can still pass
        // when the roll is exactly 0 only if compared with >, which it never is.
        return UnityEngine.Random.Range(0f, 1f);
    }

    private float GetDistanceToOtherPlayer()
    {
        return Vector2.Distance(tr.position, OpposingPlayerTorso.position);
    }

    private void StopMovement()
    {
        IsMovingLeft = false;
        IsMovingRight = false;
    }

    /// <summary>
    /// By default each decision also calls StartMovingLeftP2, on top of the turn boost FixedUpdate
    /// may apply.
    /// </summary>
    private void MoveLeft(bool makeSharpTurn = true)
    {
        IsMovingLeft = true;
        IsMovingRight = false;

        if (makeSharpTurn)
        {

            GameMaster.GM.StartMovingLeftP2();
        }
    }

    private void MoveRight(bool makeSharpTurn = true)
    {
        IsMovingLeft = false;
        IsMovingRight = true;

        if (makeSharpTurn)
        {

            GameMaster.GM.StartMovingRightP2();
        }
    }

    /// <summary>
    /// Aggressiveness is rolled here but not read by any shown decision.
    /// </summary>
    private void DetermineTactics()
    {
        Aggressiveness = Random.Range(0.6f, 0.85f);
        Grabberness = Random.Range(0.5f, 0.8f);
        ReactionPossibility = Random.Range(0.05f, 0.1f);
    }

    /// <summary>
    /// Has no effect while stunned, so confusion cannot stack during a stun; reaching 1 stuns,
    /// halts movement and drops any grab.
    /// </summary>
    public void IncreaseConfusion(float confusionToAdd = 0.3f)
    {
        if(!Stunned)
        {
            Confusion += confusionToAdd;
            if(Confusion >= 1f)
            {
                Confusion = 1f;
            }

            if(Confusion >= 1f)
            {
                Stunned = true;
                StopMovement();
                GameMaster.GM.ReleaseGrabP2();
            }
        }
    }

    private void RemoveConfusionOverTime()
    {
        if(Confusion > 0)
        {
            // At 0.025 per second a full confusion of 1 takes 40 seconds to drain before the stun
            // ends.
            Confusion -= ConfusionRecoveryRate * Time.deltaTime;
        }

        // Also clamps the small negative overshoot left by the last subtraction.
        if(Confusion <= 0)
        {
            Confusion = 0;
            Stunned = false;
        }
    }
}
