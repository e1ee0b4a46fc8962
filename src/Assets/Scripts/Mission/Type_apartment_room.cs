// Комнаты квартиры
public enum Type_apartment_room { bedroom }
