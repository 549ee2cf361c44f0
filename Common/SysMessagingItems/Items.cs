namespace TORTEZA.SysMessagingItems
{
    public partial class Mail : GenericMessageItem { }

    public partial class Attachment : GenericMessageItem { }

    public partial class AppointmentItem : GenericMessageItem { }

    public partial class TaskItem : GenericMessageItem { }

    public partial class JournalItem : GenericMessageItem { }

    public partial class NoteItem : GenericMessageItem { }

    public enum ItemType { Mail, Calendar, Contact, Task, Journal, StickyNote }
}
