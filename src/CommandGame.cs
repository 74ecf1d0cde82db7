// Activity command codes (numbers chosen here; the first commit names them only).
public enum CommandGame
{
    ConsumptionSummer2015 = 23031,
}
