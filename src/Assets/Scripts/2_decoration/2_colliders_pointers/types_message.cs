// Тип аргумента сообщения указателя
public enum types_message { m_void, m_int, m_float, m_object }
