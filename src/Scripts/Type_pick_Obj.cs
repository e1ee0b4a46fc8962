// Типы предметов: до Concrete (4) - материалы для мешалки и мусор, Canister (5) заправляет генератор
public enum Type_pick_Obj {
	Water, WorkForm, Garbage, Steal, Concrete, Canister,
	ConcreteMixer, ConstructionBox, Generator, Cement_Sand_Stone_Canister_Wood
}
