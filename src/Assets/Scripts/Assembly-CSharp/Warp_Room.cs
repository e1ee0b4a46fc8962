// Обычный вход в комнату: загружает Prefabs/Rooms/<WarpName> и делает её текущей комнатой (UI_element.temp_room)
public class Warp_Room : Warp_Room_stealing {
}
