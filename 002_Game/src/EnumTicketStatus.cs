/// <summary>
/// Ticket statuses: Ticket_Agree is 0, the default value, and Ticket_Refused is 1.
/// </summary>
public enum EnumTicketStatus
{
    Ticket_Agree = 0,
    Ticket_Refused = 1,
}
