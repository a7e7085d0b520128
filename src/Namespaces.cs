namespace Gameplay { }
namespace gameDataManager { }
