namespace TORTEZA.SysMessagingItems
{
    public class Mail : GenericMessageItem { }

    public class Attachment : GenericMessageItem { }

    public class AppointmentItem : GenericMessageItem { }

    public class TaskItem : GenericMessageItem { }

    public class JournalItem : GenericMessageItem { }

    public class NoteItem : GenericMessageItem { }

    public enum ItemType { Mail, Calendar, Contact, Task, Journal, StickyNote }
}
